using System;
using System.Threading.Tasks;

namespace WeltaRel.Common
{
    static class ExecutarFuncoesHelper
    {
        /// <summary>
        /// Starts the function on the thread pool and returns at once; the function handles its
        /// own errors.
        /// </summary>
        public static void ExecutarAsync(Func<Task> funcao)
        {
            Task.Run(funcao);
        }
    }
}

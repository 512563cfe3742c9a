using System;

namespace WeltaRel.UseCase
{
    /// <summary>
    /// A flow that cannot go on; DialogoErro shows its Label and Mensagem as a notice, without a
    /// stack trace.
    /// </summary>
    class UseCaseFlowException : Exception
    {
        public UseCaseFlowException(string label, string mensagem) : base(mensagem)
        {
            Label = label;
            Mensagem = mensagem;
        }

        public string Label { get; }
        public string Mensagem { get; }
    }
}

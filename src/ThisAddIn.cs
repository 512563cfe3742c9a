using Microsoft.Office.Tools.Ribbon;
using WeltaRel.Config;
using WeltaRel.Project;
using MSProject = Microsoft.Office.Interop.MSProject;

namespace WeltaRel
{
    /// <summary>
    /// Created by Project's add-in host with its application and factory. The host shows the
    /// ribbons from CreateRibbonObjects and calls Startup once the add-in is loaded.
    /// </summary>
    public class ThisAddIn
    {
        public ThisAddIn(Microsoft.Office.Tools.Factory factory, MSProject.Application application)
        {
            Application = application;
            Globals.Factory = factory;
            Globals.ThisAddIn = this;
        }

        internal MSProject.Application Application { get; }

        public RibbonBase[] CreateRibbonObjects() => new RibbonBase[] { new FaixaOpcoes() };

        public void Startup()
        {
            Application.ProjectTaskNew += Application_ProjectTaskNew;
        }

        /// <summary>
        /// A task the user adds to a configured obra is recorded as copied, since it may carry
        /// another task's Text30 and Text28. The add-in's own loads set executandoTarefa.
        /// </summary>
        private void Application_ProjectTaskNew(MSProject.Project pj, int ID)
        {
            if (!ProjectService.executandoTarefa && pj.IsObraConfigurada())
            {
                ConfigObraUnidadeService.InicializaArquivo();
                ConfigObraUnidadeService.SetNovaTarefaCopiada(ID);
            }
        }
    }

    internal static class Globals
    {
        internal static ThisAddIn ThisAddIn { get; set; }
        internal static Microsoft.Office.Tools.Factory Factory { get; set; }
    }
}

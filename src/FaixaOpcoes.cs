/*
 * Ribbon handlers: Enviar Tarefas and Enviar Acompanhamento each start a fresh use case per click,
 * and Configurar Obra opens the integration dialog modally. The load handler and the hidden
 * receive-tasks handler do nothing.
 */
using WeltaRel.UseCase;

namespace WeltaRel
{
    public partial class FaixaOpcoes
    {
        private void FaixaOpções_Load(object sender, Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs e)
        {

        }

        private void OnClickCarregarTarefas(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
        }

        private void OnClickEnviarTarefas(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            new EnviarTarefasUseCase().Iniciar();
        }

        private void OnClickConfiguraçãoGlobal(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            DialogConfiguracaoIntegracao dialog = new DialogConfiguracaoIntegracao();
            // ShowDialog blocks the click handler until the dialog closes.
            dialog.ShowDialog();
        }

        private void OnClickEnviarAcompanhamento(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            new EnviarAcompanhamentoUseCase().Iniciar();
        }
    }
}

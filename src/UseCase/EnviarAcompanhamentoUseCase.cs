/*
 * Initializes the obra-unit configuration file, then shows the progress dialog over
 * DialogoEnviarAcompanhamentoViewModel. UseCaseObra.Iniciar has already checked that the obra is
 * configured.
 */
using WeltaRel.Config;

namespace WeltaRel.UseCase
{
    class EnviarAcompanhamentoUseCase : UseCaseObra
    {
        protected override void Executar()
        {
            ConfigObraUnidadeService.InicializaArquivo();
            new DialogoBarraDeProgresso(new DialogoEnviarAcompanhamentoViewModel()).ShowDialog();
        }
    }
}

/*
 * Initializes the obra-unit configuration file, then shows the progress dialog over
 * DialogoEnviarTarefasViewModel built with false. Iniciar checks the obra first.
 */
using WeltaRel.Config;

namespace WeltaRel.UseCase
{
    class EnviarTarefasUseCase : UseCaseObra
    {
        protected override void Executar()
        {
            ConfigObraUnidadeService.InicializaArquivo();
            new DialogoBarraDeProgresso(new DialogoEnviarTarefasViewModel(false)).ShowDialog();
        }
    }
}

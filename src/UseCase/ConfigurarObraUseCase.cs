using WeltaRel.Project;

namespace WeltaRel.UseCase
{
    /// <summary>
    /// Loads the obra's calendar and, when that dialog closes through its "Próximo" button, the
    /// unit's tasks. While it runs, the tasks it creates are not taken for copies.
    /// </summary>
    class ConfigurarObraUseCase : UseCaseObra
    {
        protected override void Executar()
        {
            ProjectService.executandoTarefa = true;
            try
            {
                if (new DialogoBarraDeProgresso(new DialogoCarregarCalendarioViewModel()).ShowDialog() == true)
                {
                    new DialogoBarraDeProgresso(new DialogoCarregarTarefasViewModel()).ShowDialog();
                }
            }
            finally
            {
                ProjectService.executandoTarefa = false;
            }
        }
    }
}

using System;
using WeltaRel.Config;
using WeltaRel.Project;

namespace WeltaRel.UseCase
{
    /// <summary>
    /// A ribbon flow on the active project's obra: it stops with a notice when the obra is not
    /// configured, and any error is logged and shown in DialogoErro.
    /// </summary>
    abstract class UseCaseObra
    {
        public void Iniciar()
        {
            try
            {
                if (!Globals.ThisAddIn.Application.ActiveProject.IsObraConfigurada())
                {
                    throw new UseCaseFlowException("Obra não configurada", "Informe a Obra e a Unidade Construtiva clicando em \"Configurar Obra\".");
                }
                Executar();
            }
            catch (Exception excecao)
            {
                ConfigAppService.SalvaErroEmArquivo(excecao.Message, excecao.StackTrace);
                new DialogoErro(excecao).ShowDialog();
            }
        }

        protected abstract void Executar();
    }
}

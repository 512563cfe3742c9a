/*
 * Sends the active project's progress for its obra and unit to the Caldadex service and shows the
 * outcome in the shared progress dialog. The constructor sets up the view fields and tracking,
 * then starts the send. A project with no progress items gets a message, and nothing is sent.
 * Status is never assigned, so it stays NaoIniciada and the button shows TextoBotaoSucesso.
 */
using WeltaRel.Config;
using WeltaRel.Project;
using WeltaRel.CaldadexApi;
using WeltaRel.Tracking;
using System;
using System.Collections.Generic;

namespace WeltaRel
{
    public class DialogoEnviarAcompanhamentoViewModel : DialogoBarraDeProgressoViewModel
    {
        private const string TextoEnviandoDados = "Enviando Acompanhamento...";
        private const string TextoConcluído = "Registro de Medição criado com êxito no Acompanhamento do Engenharia";
        private const string TextoMedicaoNaoCriada = "Registro de Medição não criado. Não há avanço nas Tarefas";
        private const string CorBarraProgressoSucesso = "#FF06B025";
        private const string CorBarraProgressoErro = "#FFFF0017";
        private const string TrackEnviouAcompanhamento = "Enviou Acompanhamento do Project para Caldadex";
        private readonly TrackAction _tracking;

        public DialogoEnviarAcompanhamentoViewModel()
        {
            Progresso = 0f;
            CorBarraProgresso = CorBarraProgressoSucesso;
            TituloJanela = TextoEnviandoDados;
            TextoVisivel = TextoEnviandoDados;
            TextoBotaoSucesso = "Fechar";
            TextoBotaoFalha = "Tentar Novamente";

            _tracking = TrackingService.MixPanel().TrackAction();
            _tracking.DefineNomeAction(TrackEnviouAcompanhamento);

            // EnviaAcompanhamento is async void and runs synchronously up to its first await. The
            // project is read inside the constructor, and the upload continues after the
            // constructor returns.
            EnviaAcompanhamento();
        }

        private async void EnviaAcompanhamento()
        {
            try
            {
                ObraUnidade obraUnidade = Globals.ThisAddIn.Application.ActiveProject.ObraUnidade();
                List<ProgressLogItem> tasksProject = new ProjectService().RecuperaProgressLogParaApi(obraUnidade);

                // With no items nothing is sent, and both the title and the text say no
                // measurement record was created.
                if (tasksProject.Count.Equals(0))
                {
                    TituloJanela = TextoMedicaoNaoCriada;
                    TextoVisivel = TextoMedicaoNaoCriada;
                }
                else
                {
                    await CaldadexService.GetInstance().SendProgressLog(obraUnidade, tasksProject);
                    // Runs only after SendProgressLog completes. If the send throws, neither this
                    // update nor the success tracking happens.
                    new ProjectService().AtualizaTexto28DasTarefas(obraUnidade);
                    _tracking.RegistraSucesso();
                    TituloJanela = TextoConcluído;
                    TextoVisivel = TextoConcluído;
                }

                // In both branches Concluir sets Progresso to 2, ending the indeterminate bar and
                // enabling the close button.
                Concluir();
            }
            catch (Exception excecao)
            {
                ConfigAppService.SalvaErroEmArquivo(excecao.Message, excecao.StackTrace);

                TituloJanela = "Falha ao enviar";
                TextoVisivel = TrataMensagensDeErros.RetornaMensagemDeErro(excecao.Message);
                CorBarraProgresso = CorBarraProgressoErro;
                // One generated id links the error record and the exception record.
                Guid IdErro = Guid.NewGuid();
                _tracking.RegistraErro(IdErro.ToString());
                _tracking.RegistraExcecao(IdErro.ToString(), excecao.Message);
                Concluir();
            }
        }

        internal override void Retry()
        {
        }
    }
}

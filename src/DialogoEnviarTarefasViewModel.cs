/*
 * Drives the progress dialog that sends the active project's tasks to the Caldadex API. The
 * constructor sets the view fields and starts the send without awaiting it. New tasks get ids, and
 * the tasks are gathered with this dialog receiving preparation progress. They are then sent, and
 * new tasks get a zero measured percentage. If the server rejects the send over task costs, the
 * user is asked whether to delete them, and on yes the send is repeated with deletion allowed. A
 * refusal or any other failure removes the ids given to unsent tasks.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using WeltaRel.Common;
using WeltaRel.Config;
using WeltaRel.Project;
using WeltaRel.CaldadexApi;
using WeltaRel.CaldadexApi.Errors;
using WeltaRel.Tracking;

using ProjectInterop = Microsoft.Office.Interop.MSProject;

namespace WeltaRel
{
    public class DialogoEnviarTarefasViewModel : DialogoBarraDeProgressoViewModel, IInformarProgresso
    {
        private const string TextoEnviandoDados = "Enviando Tarefas...";
        private const string TextoConcluído = "Concluído";
        private const string CorBarraProgressoSucesso = "#FF06B025";
        private const string CorBarraProgressoErro = "#FFFF0017";

        private const string TrackEnviouTarefas = "Enviou Tarefas do Project para Caldadex";
        private const string TrackAlterouCustosTarefas = "Aceitou Alteração do Custo Tarefa";

        private readonly ProjectInterop.Project _project;
        private readonly TrackAction _tracking;
        /// <summary>
        /// Filled only when deletion is not allowed; a repeat with deletion allowed reuses the list
        /// gathered by the first attempt.
        /// </summary>
        private List<ApiPut> _tasksProject;

        public DialogoEnviarTarefasViewModel(bool allowDeleteTaskCostItem)
        {
            Progresso = 0;
            CorBarraProgresso = CorBarraProgressoSucesso;
            TituloJanela = TextoEnviandoDados;
            TextoVisivel = TextoEnviandoDados;
            TextoBotaoSucesso = "Fechar";
            TextoBotaoFalha = "Tentar Novamente";

            _project = Globals.ThisAddIn.Application.ActiveProject;
            _tracking = TrackingService.MixPanel().TrackAction();

            EnviaTarefas(allowDeleteTaskCostItem);
        }

        private async void EnviaTarefas(bool allowDeleteTaskCostItem)
        {
            try
            {
                Status = StatusDaOperacao.EmExecucao;
                await Task.Delay(300);

                // Ids are assigned before the tasks are gathered; both failure paths that end the
                // send undo them with DeletaIdParaTarefasNaoEnviadas.
                new ProjectService().GeraIdsParaTasksNovas();
                if (!allowDeleteTaskCostItem)
                    _tasksProject = new ProjectService().RecuperaTasksParaApi(this);

                _tracking.TotalDeTarefas(_tasksProject.Count);

                await CaldadexService.GetInstance().SendTasks(_project.ObraUnidade(), _tasksProject, allowDeleteTaskCostItem);

                new ProjectService().InicializaPercentualMedidoComValorZeroParaNovasTarefas();

                TituloJanela = TextoConcluído;
                TextoVisivel = TextoConcluído;
                // Runs only after a successful send, so copied tasks stay recorded if the send
                // fails.
                ConfigObraUnidadeService.LimpaTarefasCopiadas();

                _tracking.DefineNomeAction(TrackEnviouTarefas);
                _tracking.RegistraSucesso();
                Concluir();
            }
            catch (Exception exception)
            {
                ConfigAppService.SalvaErroEmArquivo(exception.Message, exception.StackTrace);
                // A cost conflict is recognized only as an HttpGenericException whose message
                // contains "custos", matched after lowercasing.
                if (exception is HttpGenericException && exception.Message.ToLower().Contains("custos"))
                {
                    if (MessageBox.Show("Existem tarefas excluídas com Custo Tarefa. Esses Custo Tarefa serão deletados. Deseja continuar?",
                        "Confirmar Exclusão de Custos Tarefas",
                        MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        _tracking.DefineNomeAction(TrackAlterouCustosTarefas);
                        _tracking.RegistraSucesso();
                        // Starts a new, unawaited send that reports its own outcome; this catch
                        // block ends right after it.
                        EnviaTarefas(true);
                    }
                    else
                    {
                        new ProjectService().DeletaIdParaTarefasNaoEnviadas();
                        TituloJanela = TextoConcluído;
                        TextoVisivel = "Operação cancelada.";
                        Concluir();
                    }
                }
                else
                {
                    new ProjectService().DeletaIdParaTarefasNaoEnviadas();
                    Guid idErro = Guid.NewGuid();
                    _tracking.DefineNomeAction(TrackEnviouTarefas);
                    _tracking.RegistraErro(idErro.ToString());
                    _tracking.RegistraExcecao(idErro.ToString(), exception.Message);
                    TituloJanela = "Erro";
                    TextoVisivel = TrataMensagensDeErros.RetornaMensagemDeErro(exception.Message);
                    CorBarraProgresso = CorBarraProgressoErro;
                    Concluir();
                }
            }
        }

        public void UpdateTextoVisivel(int atual, int total)
        {
            // For example, atual 3 and total 10 shows "Enviando Tarefas..." and then "3/10 Tarefas
            // preparadas para enviar." on the next line.
            TextoVisivel = "Enviando Tarefas...\n" + atual.ToString() + "/" + total.ToString() + " Tarefas preparadas para enviar.";
        }

        internal override void Retry()
        {
        }

        public void Proximo()
        {
            Current++;
            Progresso = Current / Max;
        }
    }
}

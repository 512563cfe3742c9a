/*
 * Loads the tasks of the active project's obra and unit from the Caldadex service into MS Project,
 * reporting progress in the shared progress dialog. The constructor starts the flow at once. It
 * fetches the tasks, finishes early when there are none, merges cumulative percentages from the
 * service's progress log, and rejects any value above 100. It then creates the tasks and restores
 * predecessors through ProjectService, which is handed this instance for its progress callbacks.
 * Any exception leads to Falha, where the view's button calls Retry to run the whole flow again.
 */
using WeltaRel.Common;
using WeltaRel.Config;
using WeltaRel.Project;
using WeltaRel.CaldadexApi;
using WeltaRel.Tracking;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace WeltaRel
{
    public class DialogoCarregarTarefasViewModel : DialogoBarraDeProgressoViewModel, IInformarProgresso
    {
        private const string TextoTitulo = "Tarefas";
        private const string TextoCarregandoTarefas = "Carregando Tarefas da Obra...";
        private const string TextoCarregandoMedicoes = "Carregando Medições da Obra...";
        private const string TextoCriandoTarefas = "Criando Tarefas no Project...";
        private const string TextoImportandoPredecessoras = "Restaurando Predecessoras...";
        private const string TextoVerificandoRestricoes = "Verificando Restrições...";
        private const string TextoSucesso = "Tarefas Carregadas Com Sucesso";
        private const string TextoSucessoSemTarefas = "Não existem Tarefas cadastradas";
        private const string TextoFalhaTarefas = "Falha ao Carregar Tarefas";
        private const string CorBarraProgressoSucesso = "#FF06B025";
        private const string CorBarraProgressoErro = "#FFFF0017";
        private const string TrackCarregouTarefas = "Carregou as Tarefas do Caldadex no Project";
        private const string MENSAGEM_ERRO_AVANCO_SUPERIOR_CEM = "Há no Caldadex pelo menos uma Tarefa com \"% Acumulado Atual\" superior a 100% e isto não é aceito no MS Project";
        private readonly ProjectService _projectService;
        private readonly TrackAction _tracking;
        /// <summary>
        /// Read once at construction, so a retry reuses the same obra and unit.
        /// </summary>
        private readonly ObraUnidade _obraUnidade;
        private List<TaskApiResponse> _tarefas;
        private ProgressLog _acompanhamento;

        public DialogoCarregarTarefasViewModel()
        {
            _projectService = new ProjectService();
            _obraUnidade = Globals.ThisAddIn.Application.ActiveProject.ObraUnidade();
            _tracking = TrackingService.MixPanel().TrackAction();
            _tracking.DefineNomeAction(TrackCarregouTarefas);
            IniciaCamposDaView();
            IniciaFluxo();
        }

        /// <summary>
        /// Puts the view back in its starting state: Progresso 0 makes the bar indeterminate, and
        /// the green colour replaces the red left by a failure. Retry also calls this.
        /// </summary>
        private void IniciaCamposDaView()
        {
            Current = 0;
            Progresso = 0;
            TituloJanela = TextoTitulo;
            TextoVisivel = TextoCarregandoTarefas;
            CorBarraProgresso = CorBarraProgressoSucesso;
            TextoBotaoSucesso = "Fechar";
            TextoBotaoFalha = "Tentar Novamente";
        }

        private async void IniciaFluxo()
        {
            ExecutarFuncoesHelper.ExecutarAsync(async () =>
            {
                try
                {
                    Status = StatusDaOperacao.EmExecucao;

                    await GetTarefas();

                    // With no tasks there is nothing to merge or create, so the flow reports
                    // success and ends here.
                    if (_tarefas.Count == 0)
                    {
                        _tracking.TotalDeTarefas(_tarefas.Count).RegistraSucesso();
                        Status = StatusDaOperacao.Sucesso;
                        TextoVisivel = TextoSucessoSemTarefas;
                        Concluir();
                        return;
                    }

                    await GetMedicoesTask();

                    // Checked after the merge, so percentages taken from the progress log are
                    // included. The exception goes to the catch below, which shows its message.
                    if (PossuiAvancoSuperiorACemPorCento())
                    {
                        throw new ArgumentException(MENSAGEM_ERRO_AVANCO_SUPERIOR_CEM);
                    }

                    CriaTasksNoProject();

                    _tracking.TotalDeTarefas(_tarefas.Count).RegistraSucesso();
                    Status = StatusDaOperacao.Sucesso;
                    TextoVisivel = TextoSucesso;

                    Concluir();
                }
                catch (Exception excecao)
                {
                    ConfigAppService.SalvaErroEmArquivo(excecao.Message, excecao.StackTrace);

                    TituloJanela = TextoFalhaTarefas;
                    TextoVisivel = TrataMensagensDeErros.RetornaMensagemDeErro(excecao.Message);
                    CorBarraProgresso = CorBarraProgressoErro;
                    // Falha is set before Concluir, so the button shows TextoBotaoFalha and the
                    // view's OK click calls Retry instead of closing.
                    Status = StatusDaOperacao.Falha;
                    Concluir();

                    if (_tracking != null)
                    {
                        string IdErro = Guid.NewGuid().ToString();
                        _tracking.RegistraErro(IdErro);
                        _tracking.RegistraExcecao(IdErro, excecao.Message);
                    }
                }
            });
        }

        private bool PossuiAvancoSuperiorACemPorCento()
        {
            // OfType skips null entries. The result is true as soon as one task reports, for
            // example, 100.5.
            return _tarefas.OfType<TaskApiResponse>().Where(task => task.cumulativePercentage > 100).ToList().Count > 0;
        }

        private async Task GetTarefas()
        {
            TextoVisivel = TextoCarregandoTarefas;
            _tarefas = await CaldadexService.GetInstance().FetchTasks(_obraUnidade);
        }

        private async Task GetMedicoesTask()
        {
            TextoVisivel = TextoCarregandoMedicoes;
            _acompanhamento = await CaldadexService.GetInstance().FetchAcompanhamento(_obraUnidade);

            // Without a progress log, the percentages returned with the tasks are kept.
            if (_acompanhamento != null)
            {
                List<ProgressLogItem> itensAcompanhamento = await CaldadexService.GetInstance().FetchItensAcompanhamento(_acompanhamento, _obraUnidade);
                CarregaPercentualConcluidoNasTarefas(_tarefas, itensAcompanhamento);
            }
        }

        private void CriaTasksNoProject()
        {
            TextoVisivel = TextoCriandoTarefas;
            // Three steps per task: with 10 tasks Max is 30, so 15 calls to Proximo give Progresso
            // 0.5 and 30 calls give 1.
            Max = _tarefas.Count * 3;
            _projectService.setInformarProgresso(this);
            _projectService.CarregaDadosNasTasks(_tarefas);

            TextoVisivel = TextoImportandoPredecessoras;
            // Only tasks that list predecessors are passed to this second pass.
            _projectService.AtualizaDadosNasTasks(_tarefas.OfType<TaskApiResponse>().Where(task => task.predecessors.Count > 0).ToList());
        }

        public void UpdateTextoVisivel(string tipo, int atual, int total)
        {
            // tipo selects the message: the title text means task creation, "Predecessoras" means
            // predecessor restoration, and anything else means restrictions. Example:
            // ("Predecessoras", 3, 8) shows 3/8 under the predecessors heading.
            if (tipo.Equals(TextoTitulo))
            {
                TextoVisivel = "Criando Tarefas no Project...\n" + atual + "/" + total + " Tarefas criadas.";
            }
            else if (tipo.Equals("Predecessoras"))
            {
                TextoVisivel = "Restaurando Predecessoras...\n" + atual + "/" + total + " Tarefas com predecessoras recuperadas.";
            }
            else
            {
                TextoVisivel = "Verificando Restrições...\n" + atual + "/" + total + " Restrições de tarefas atualizadas.";
            }
        }

        /// <summary>
        /// Max is not reset here because CriaTasksNoProject recomputes it from the reloaded list.
        /// </summary>
        internal override void Retry()
        {
            IniciaCamposDaView();
            IniciaFluxo();
        }

        private static void CarregaPercentualConcluidoNasTarefas(List<TaskApiResponse> tarefas, List<ProgressLogItem> itensAcompanhamento)
        {
            foreach (TaskApiResponse tarefa in tarefas)
            {
                // The first log item whose taskId matches wins. Tasks without a match keep their
                // fetched percentage, and a match with a null percentage sets it to 0.
                ProgressLogItem itemAcompanhamento = itensAcompanhamento.FirstOrDefault(item => item.taskId == tarefa.id);

                if (itemAcompanhamento != null)
                {
                    tarefa.cumulativePercentage = itemAcompanhamento.cumulativePercentage ?? default(double);
                }
            }
        }

        public void Proximo()
        {
            Current++;
            // Current is a float, so the division is not truncated: Current 7 with Max 30 gives
            // about 0.233.
            Progresso = Current / Max;
        }
    }
}

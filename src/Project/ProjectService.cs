/*
 * Moves planning data between a remote API and the active Microsoft Project file, using each
 * task's Text30 field as its external numeric id and Text28 as its stored cumulative percentage.
 * Importing creates tasks with CarregaDadosNasTasks, then AtualizaDadosNasTasks links predecessors
 * by Text30 and resets constraints to as-soon-as-possible where a task or an outline ancestor has
 * links, reporting progress through the dialog view model. GeraIdsParaTasksNovas numbers new tasks
 * upward from the highest numeric id. Export builds task payloads with their incoming links, and
 * progress entries for leaf tasks whose percentage moved away from Text28;
 * AtualizaTexto28DasTarefas then makes the current percentage the new baseline. CarregaFolgas
 * applies weekend rules and holiday exceptions to the project's calendar.
 */
#nullable enable
using Microsoft.Office.Interop.MSProject;
using WeltaRel.Config;
using WeltaRel.CaldadexApi;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Task = Microsoft.Office.Interop.MSProject.Task;

namespace WeltaRel.Project
{
    class ProjectService
    {
        /// <summary>
        /// Captured once in the constructor, so every method works on the project that was active
        /// when this instance was created, even if the user switches projects later.
        /// </summary>
        private readonly Microsoft.Office.Interop.MSProject.Project _project;
        /// <summary>
        /// Must be set through setInformarProgresso before CarregaDadosNasTasks or
        /// AtualizaDadosNasTasks runs, because both call it on every task without a null check.
        /// </summary>
        private DialogoCarregarTarefasViewModel _informarProgresso;
        public static bool executandoTarefa = false;
        /// <summary>
        /// Identificador sequencial para tarefas novas criadas manualmente no projeto
        /// </summary>
        private int _idAtual = 0;

        public ProjectService()
        {
            _project = Globals.ThisAddIn.Application.ActiveProject;
        }

        public void setInformarProgresso(DialogoCarregarTarefasViewModel informarProgresso)
        {
            _informarProgresso = informarProgresso;
        }

        /// <summary>
        /// Appends one Project task per API task, in list order. Order matters because CriaTask
        /// sets each task's OutlineLevel relative to the task before it, and an invalid jump
        /// deletes all tasks and throws.
        /// </summary>
        public void CarregaDadosNasTasks(List<TaskApiResponse> tasks)
        {
            var index = 0;
            foreach (TaskApiResponse taskApi in tasks)
            {
                CriaTask(taskApi);
                index++;
                _informarProgresso.UpdateTextoVisivel("Tarefas", index, tasks.Count);
                _informarProgresso.Proximo();
            }
        }

        /// <summary>
        /// The steps are ordered. Both maps must be built before CriaPredecessorasNoProject uses
        /// them to add links, and the constraint pass runs last so it sees the new links in each
        /// task's Predecessors text.
        /// </summary>
        public void AtualizaDadosNasTasks(List<TaskApiResponse> tarefasComPredecessoras)
        {
            var predecessoraMap = new Dictionary<ValueTuple<int, long>, Predecessora>();
            var idDeTarefaParaTarefaMap = MapeiaTarefaAtravesDoId();
            var idPredecessorasParaIdTarefasMap = MapeiaPredecessorasParaTarefas(tarefasComPredecessoras, predecessoraMap);
            CriaPredecessorasNoProject(idDeTarefaParaTarefaMap, idPredecessorasParaIdTarefasMap, predecessoraMap);
            var index = 0;
            foreach (Task task in _project.Tasks)
            {
                index++;
                _informarProgresso.UpdateTextoVisivel("Restricoes", index, _project.Tasks.Count);
                _informarProgresso.Proximo();
                // The same task is passed twice to check its own links first. Only when it has
                // none is its outline chain searched.
                if (!RemoveRestricaoSePossuirPredecessoras(task, task))
                {
                    VerificaRestricaoDeTarefasAgrupadoras(task, task);
                }
            }
        }

        /// <summary>
        /// Climbs OutlineParent. The original task is set to ASAP as soon as any ancestor has
        /// predecessors. The climb stops at the top level, at an ancestor with links, or when the
        /// current level's Text30 is empty. Example: a leaf whose grandparent has a link, with no
        /// links in between, becomes ASAP.
        /// </summary>
        private void VerificaRestricaoDeTarefasAgrupadoras(Task taskProject, Task taskProjectOriginal)
        {
            Task tarefaAgrupadora = taskProject.OutlineParent;
            if (tarefaAgrupadora != null && taskProject.Text30 != "")
            {
                if (!RemoveRestricaoSePossuirPredecessoras(taskProjectOriginal, tarefaAgrupadora))
                {
                    VerificaRestricaoDeTarefasAgrupadoras(tarefaAgrupadora, taskProjectOriginal);
                }
            }
        }

        /// <summary>
        /// taskParent is only inspected and taskProject is the one changed. An empty Predecessors
        /// string means the task has no incoming links.
        /// </summary>
        private bool RemoveRestricaoSePossuirPredecessoras(Task taskProject, Task taskParent)
        {
            if (taskParent.Predecessors != "")
            {
                taskProject.ConstraintType = PjConstraint.pjASAP;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks every task as a possible predecessor and adds a link to each dependent that listed
        /// its number. A dependent id with no matching Project task throws KeyNotFoundException in
        /// the lookup below.
        /// </summary>
        private void CriaPredecessorasNoProject(Dictionary<int, Task> idDeTarefaParaTarefaMap, Dictionary<int, List<int>> idPredecessorasParaIdTarefasMap, Dictionary<(int, long), Predecessora> predecessoraMap)
        {
            var index = 0;
            foreach (Task task in _project.Tasks)
            {
                // Text30 must parse as Int32. An empty or too large id throws here.
                if (idPredecessorasParaIdTarefasMap.TryGetValue(Convert.ToInt32(task.Text30), out List<int> idsTarefasDependentes))
                {
                    foreach (int idTarefaDependente in idsTarefasDependentes)
                    {
                        // Here task is the predecessor; predecessoraMap is keyed by the dependent
                        // task's id, then the predecessor's number.
                        Predecessora predecessora = predecessoraMap[(idTarefaDependente, Convert.ToInt32(task.Text30))];
                        Task taskDependente = idDeTarefaParaTarefaMap[idTarefaDependente];
                        PjTaskLinkType pjRelacao = GetTipoPredecessao(predecessora.relationType);
                        // The lag comes from the duration already converted by
                        // MapeiaPredecessorasParaTarefas. Convert.ToInt32 rounds it to the nearest
                        // integer, with halves going to the even number.
                        taskDependente.TaskDependencies.Add(task, pjRelacao, Convert.ToInt32(predecessora.duration));
                    }
                }

                index++;
                _informarProgresso.UpdateTextoVisivel("Predecessoras", index, _project.Tasks.Count);
                _informarProgresso.Proximo();
            }
        }

        /// <summary>
        /// Builds the reverse of the API's links: predecessor number to the ids of tasks that
        /// depend on it. It also fills predecessoraMap keyed by (dependent id, predecessor number).
        /// Each Predecessora is changed in place, since its duration is converted unless the unit
        /// is MINUTES.
        /// </summary>
        private Dictionary<int, List<int>> MapeiaPredecessorasParaTarefas(List<TaskApiResponse> tarefasComPredecessoras, Dictionary<(int, long), Predecessora> predecessoraMap)
        {
            Dictionary<int, List<int>> idPredecessorasParaIdTarefasMap = new Dictionary<int, List<int>>();
            foreach (TaskApiResponse tarefaApi in tarefasComPredecessoras)
            {
                foreach (Predecessora predecessora in tarefaApi.predecessors)
                {
                    if (!predecessora.timeUnit.Equals("MINUTES"))
                    {
                        predecessora.duration = ConverteParaDias(predecessora);
                    }
                    // Dictionary.Add throws ArgumentException if the same task lists the same
                    // predecessor twice.
                    predecessoraMap.Add((tarefaApi.id, predecessora.taskNumber), predecessora);
                    // The long predecessor number is cast to int so it matches the Int32 keys
                    // parsed from Text30.
                    if (idPredecessorasParaIdTarefasMap.TryGetValue((int)predecessora.taskNumber, out List<int> tarefasDependentes))
                    {
                        tarefasDependentes.Add(tarefaApi.id);
                        continue;
                    }
                    idPredecessorasParaIdTarefasMap.Add((int)predecessora.taskNumber, new List<int> { tarefaApi.id });
                }
            }

            return idPredecessorasParaIdTarefasMap;
        }

        /// <summary>
        /// Every task must hold a distinct Int32 id in Text30. A repeated id makes Add throw.
        /// </summary>
        private Dictionary<int, Task> MapeiaTarefaAtravesDoId()
        {
            Dictionary<int, Task> idDeTarefaParaTarefaMap = new Dictionary<int, Task>();
            foreach (Task task in _project.Tasks)
            {
                idDeTarefaParaTarefaMap.Add(Convert.ToInt32(task.Text30), task);
            }

            return idDeTarefaParaTarefaMap;
        }

        /// <summary>
        /// Converts to minutes at 480 per day. Example: 3 DAYS gives 1440. Any other unit returns
        /// 0, which becomes a zero lag.
        /// </summary>
        private double ConverteParaDias(Predecessora predecessora)
        {
            switch (predecessora.timeUnit)
            {
                case "DAYS":
                    return predecessora.duration * 480;
                default:
                    return 0;
            }
        }

        private string ConverteParaMinutos(Predecessora predecessora)
        {
            switch (predecessora.timeUnit)
            {
                case "DAYS":
                    return (predecessora.duration * 480).ToString();
                default:
                    return "0";
            }
        }

        /// <summary>
        /// Inverse of RetornaRelacao. Any unrecognised value, including FINISH_START, maps to
        /// finish-to-start.
        /// </summary>
        private PjTaskLinkType GetTipoPredecessao(string relationType)
        {
            switch (relationType)
            {
                case "START_START":
                    return PjTaskLinkType.pjStartToStart;
                case "FINISH_FINISH":
                    return PjTaskLinkType.pjFinishToFinish;
                case "START_FINISH":
                    return PjTaskLinkType.pjStartToFinish;
                default:
                    return PjTaskLinkType.pjFinishToStart;
            }
        }

        /// <summary>
        /// Appends a task at the end of the project and fills it from the API record. Summary tasks
        /// are switched to automatic scheduling and get no dates or percentage, so Project can
        /// derive those from their children.
        /// </summary>
        private Task CriaTask(TaskApiResponse taskApi)
        {
            var task = _project.Tasks.Add();
            // Tabs and line breaks are removed so the name stays on one line.
            task.Name = Regex.Replace(taskApi.description, "\\t|\\n|\\r", "");
            task.Text30 = taskApi.id.ToString();
            // Matches "true" in any letter case. Any other value is treated as a detail task.
            if (taskApi.summary.ToLower().Equals("true"))
                task.Manual = false;
            else
            {
                // Adds the hour of the project's reference time to the API date. Example: a date
                // at midnight with reference hour 8 becomes 08:00 that day. A null date leaves
                // Project's default in place.
                task.Start = (taskApi.startDate?.AddHours(_project.ReferenciaTemporalInicial().Hour)) ?? task.Start;
                task.Finish = (taskApi.finishDate?.AddHours(_project.ReferenciaTemporalFinal().Hour)) ?? task.Finish;
                task.PercentComplete = taskApi.cumulativePercentage;
                task.Text28 = taskApi.cumulativePercentage.ToString();

            }

            try
            {
                // Project rejects a level that does not fit the outline, for example a jump from
                // level 1 to level 3.
                task.OutlineLevel = (short)taskApi.level;
            }
            catch (System.Exception e)
            {
                ConfigAppService.SalvaErroEmArquivo(e.Message, e.StackTrace);
                // Deletes every task in the project, including ones that were there before the
                // import. ToList copies the collection first so the deletes do not change what is
                // being iterated.
                _project.Tasks.OfType<Task>().ToList().ForEach(tsk => tsk.Delete());
                throw new ApiException(string.Format("Erro ao criar tarefa '{0}' no nível '{1}'.\nTarefas devem seguir a estrutura do Project.\nRevise a estrutura de seu planejamento e tente novamente", taskApi.description, taskApi.level));
            }
            return task;
        }

        /// <summary>
        /// Seeds _idAtual with the highest numeric Text30, or 0 when none parse. Each new task with
        /// a duration of at least 1 then gets the next id in collection order. Example: existing
        /// ids 3 and 7 with two new tasks give them 8 and 9.
        /// </summary>
        public void GeraIdsParaTasksNovas()
        {
            var idsTarefas = _project.Tasks.OfType<Task>().Where(task => int.TryParse(task.Text30, out _)).Select(task => int.Parse(task.Text30)).ToList();
            if (!idsTarefas.Any())
            {
                _idAtual = 0;
            }
            else
            {
                _idAtual = idsTarefas.Max();
            }
            _project.Tasks.OfType<Task>().Where(task => IsTarefaNova(task)).Where(task => (int)task.Duration >= 1).ToList().ForEach(task => AjustarIdETexto28DaTarefa(task));
        }

        /// <summary>
        /// A task is new when it has no id yet. It is also new when its UniqueID is in the
        /// configured list of copied tasks and CondicoesParaTratamentoAindaExistem still holds.
        /// </summary>
        public bool IsTarefaNova(Task task)
        {
            List<int> tarefaEnviadaParaCaldadex = ConfigObraUnidadeService.GetNovasTarefasCopiadas();

            if (string.IsNullOrEmpty(task.Text30))
            {
                return true;
            }
            else if (tarefaEnviadaParaCaldadex.Contains(task.UniqueID) && CondicoesParaTratamentoAindaExistem(task))
            {
                return true;
            }
            return false;
        }

        private bool CondicoesParaTratamentoAindaExistem(Task newTask)
        {
            // Text30 is already known to be non-empty when this is called, so the first test
            // passes. The result depends on the id being shared with another task or Text28 being
            // empty.
            return ModificouValoresDeIntegracao(newTask) && (ExisteMesmoId(newTask.Text30) || ModificaoNosValoresNaoVieramDeRecorte(newTask));
        }

        private bool ModificouValoresDeIntegracao(Task newTask) => !"".Equals(newTask.Text30) || !"".Equals(newTask.Text28);

        private bool ModificaoNosValoresNaoVieramDeRecorte(Task newTask) => "".Equals(newTask.Text30) || "".Equals(newTask.Text28);

        /// <summary>
        /// The count must exceed 1 because the task being checked is itself one of the matches.
        /// </summary>
        private bool ExisteMesmoId(string texto30) => _project.Tasks.OfType<Task>().ToList().Where(task => task.Text30.Equals(texto30)).ToList().Count > 1;

        /// <summary>
        /// Clearing Text28 drops the task's progress baseline along with its old id.
        /// </summary>
        public void AjustarIdETexto28DaTarefa(Task task)
        {
            task.Text28 = "";
            task.Text30 = NovoId();
        }

        /// <summary>
        /// Gives tasks without a baseline the value "0", so BuscaValorArredondado can parse it and
        /// RetornaIdDaTarefa no longer rejects them for an empty Text28.
        /// </summary>
        public void InicializaPercentualMedidoComValorZeroParaNovasTarefas() => _project.Tasks.OfType<Task>().Where(task => string.IsNullOrEmpty(task.Text28)).ToList().ForEach(task => task.Text28 = "0");

        /// <summary>
        /// Must run before InicializaPercentualMedidoComValorZeroParaNovasTarefas. After that
        /// method has run, no task has an empty Text28 and this one changes nothing.
        /// </summary>
        public void DeletaIdParaTarefasNaoEnviadas() => _project.Tasks.OfType<Task>().Where(task => string.IsNullOrEmpty(task.Text28)).ToList().ForEach(task => task.Text30 = "");

        /// <summary>
        /// Pre-increments, so the first id after a seed of 7 is "8". Without a prior
        /// GeraIdsParaTasksNovas call the sequence starts at "1".
        /// </summary>
        public string NovoId()
        {
            _idAtual++;
            return _idAtual.ToString();
        }
        /// <summary>
        /// Only tasks whose integer duration is greater than 1 are sent. Dates keep only the day,
        /// so any time of day set on import is dropped.
        /// </summary>
        public List<ApiPut> RecuperaTasksParaApi(DialogoEnviarTarefasViewModel dialog)
        {
            List<ApiPut> tasksParaSincronizar = new List<ApiPut>();
            var progressoAtual = 0;
            var tarefasProject = _project.Tasks.OfType<Task>().Where(task => (int)task.Duration > 1).ToList();
            foreach (Task taskProject in tarefasProject)
            {

                var taskStart = (DateTime)taskProject.Start;
                var taskFinish = (DateTime)taskProject.Finish;
                ApiPut apiPutTarefa = new ApiPut
                {
                    id = taskProject.Text30,
                    description = taskProject.Name,
                    level = taskProject.OutlineLevel,
                    startDate = taskStart.ToString("yyyy-MM-dd"),
                    finishDate = taskFinish.ToString("yyyy-MM-dd"),
                    predecessors = RetornaPredecessoras(taskProject)
                };

                tasksParaSincronizar.Add(apiPutTarefa);
                progressoAtual++;
                dialog.UpdateTextoVisivel(progressoAtual, tarefasProject.Count);
            }
            return tasksParaSincronizar;
        }

        /// <summary>
        /// Collects the incoming links of a task as API records with lag in MINUTES. The ID check
        /// skips links whose From side is this task. Predecessors with an integer duration below 1
        /// are left out.
        /// </summary>
        public List<Predecessora> RetornaPredecessoras(Task task)
        {
            List<Predecessora> predecessoras = new List<Predecessora>();
            foreach (TaskDependency dependencia in task.TaskDependencies)
            {
                Task taskPredecessora = dependencia.From;
                if (taskPredecessora.ID != task.ID && (int)taskPredecessora.Duration >= 1)
                {
                    Predecessora predecessora = new Predecessora();
                    predecessora.duration = (double)dependencia.Lag;
                    // long.Parse throws if the predecessor has an empty or non-numeric Text30, so
                    // predecessors need ids before this runs.
                    predecessora.taskNumber = long.Parse(taskPredecessora.Text30);
                    predecessora.taskBuildingUnitId = _project.ObraUnidade().CodigoUnidade;
                    predecessora.timeUnit = "MINUTES";
                    predecessora.relationType = RetornaRelacao(dependencia.Type);
                    predecessoras.Add(predecessora);
                }
            }
            return predecessoras;
        }

        /// <summary>
        /// Estimated and plain variants map to the same name. Minutes and any unlisted unit fall
        /// through to "MINUTES".
        /// </summary>
        public string RetornaUnidadeDeTempo(PjFormatUnit lagType)
        {
            switch (lagType)
            {
                case PjFormatUnit.pjMonths:
                case PjFormatUnit.pjMonthsEstimated:
                    return "MONTHS";
                case PjFormatUnit.pjElapsedMonths:
                case PjFormatUnit.pjElapsedMonthsEstimated:
                    return "ELAPSED_MONTHS";
                case PjFormatUnit.pjWeeks:
                case PjFormatUnit.pjWeeksEstimated:
                    return "WEEKS";
                case PjFormatUnit.pjElapsedWeeks:
                case PjFormatUnit.pjElapsedWeeksEstimated:
                    return "ELAPSED_WEEKS";
                case PjFormatUnit.pjDays:
                case PjFormatUnit.pjDaysEstimated:
                    return "DAYS";
                case PjFormatUnit.pjElapsedDays:
                case PjFormatUnit.pjElapsedDaysEstimated:
                    return "ELAPSED_DAYS";
                case PjFormatUnit.pjHours:
                case PjFormatUnit.pjHoursEstimated:
                    return "HOURS";
                case PjFormatUnit.pjElapsedHours:
                case PjFormatUnit.pjElapsedHoursEstimated:
                    return "ELAPSED_HOURS";
                case PjFormatUnit.pjElapsedMinutes:
                case PjFormatUnit.pjElapsedMinutesEstimated:
                    return "ELAPSED_MINUTES";
            }
            return "MINUTES";
        }

        public string RetornaRelacao(PjTaskLinkType taskLinkType)
        {
            switch (taskLinkType)
            {
                case PjTaskLinkType.pjStartToStart:
                    return "START_START";
                case PjTaskLinkType.pjFinishToFinish:
                    return "FINISH_FINISH";
                case PjTaskLinkType.pjStartToFinish:
                    return "START_FINISH";
                default:
                    return "FINISH_START";
            }
        }
        /// <summary>
        /// Tasks are read as dynamic, so the helper calls bind at run time. A task must have
        /// positive progress, a changed percentage, no children and a duration over 1.
        /// RetornaIdDaTarefa throws for any such task not yet sent, which aborts the whole list.
        /// </summary>
        public List<ProgressLogItem> RecuperaProgressLogParaApi(ObraUnidade obraUnidade) => _project.Tasks.OfType<dynamic>()
            .Where(task => task.PercentComplete > 0)
            .Where(task => PossuiAvancoMedido(task))
            .Where(task => TarefaNaoAgrupadora(task))
            .Where(task => DuracaoMaiorQueUmDia(task))
            .Select(task => new ProgressLogItem
            {
                taskId = RetornaIdDaTarefa(task),
                buildingUnitId = obraUnidade.CodigoUnidade,
                cumulativePercentage = getPercentualAcumulado(task)
            })
            .ToList();

        /// <summary>
        /// Uses the same filters as RecuperaProgressLogParaApi and stores the current percentage as
        /// the new Text28 baseline. Running it first would leave that method with no changed tasks
        /// to report.
        /// </summary>
        public void AtualizaTexto28DasTarefas(ObraUnidade obraUnidade)
        {
            var tarefasParaAtualizar = _project.Tasks.OfType<Task>().Where(task => Convert.ToDouble(task.PercentComplete) > 0).Where(task => PossuiAvancoMedido(task)).Where(task => TarefaNaoAgrupadora(task)).Where(task => DuracaoMaiorQueUmDia(task));
            tarefasParaAtualizar.ToList().ForEach(task => AtualizaTexto28(task));
        }

        private bool TarefaNaoAgrupadora(dynamic task)
        {
            // A task with no outline children is a leaf, so summary tasks never report progress.
            return task.OutlineChildren.Count == 0;
        }

        private bool DuracaoMaiorQueUmDia(dynamic task) => (int)task.Duration > 1;

        /// <summary>
        /// An empty Text28 counts as measured progress. Otherwise PercentComplete is compared with
        /// the stored value rounded half to even. Example: Text28 "42.5" and PercentComplete 42
        /// give no new progress.
        /// </summary>
        private bool PossuiAvancoMedido(Task task)
        {
            if (string.IsNullOrEmpty(task.Text28))
            {
                return true;
            }
            var valorOriginalArredondado = BuscaValorArredondado(task.Text28);
            double tarefasPercentualAcumuladoNovo = Convert.ToDouble(task.PercentComplete);
            return !tarefasPercentualAcumuladoNovo.Equals(valorOriginalArredondado);
        }

        /// <summary>
        /// Rounds half to even. The integer part is kept when the fraction is 0 or below 0.5, or
        /// exactly 0.5 with an even integer part; otherwise 1 is added. Examples: 42.3 gives 42,
        /// 42.5 gives 42, 43.5 gives 44, 42.7 gives 43.
        /// </summary>
        private double BuscaValorArredondado(string valorOriginalString)
        {
            var valorOriginal = Convert.ToDouble(valorOriginalString);
            var valorInteiroAntesDaVirgula = Math.Truncate(valorOriginal);
            var valorDecimalDoPercentualMedidoOriginal = (valorOriginal - valorInteiroAntesDaVirgula);

            if (!(!valorDecimalDoPercentualMedidoOriginal.Equals(0)
                && !(valorDecimalDoPercentualMedidoOriginal < 0.5))
                || IsPar(valorInteiroAntesDaVirgula) && valorDecimalDoPercentualMedidoOriginal == 0.5)
            {
                return valorInteiroAntesDaVirgula;
            }
            return valorInteiroAntesDaVirgula + 1;
        }

        /// <summary>
        /// Tasks copied in the configured list, or lacking a Text28 baseline, make the whole
        /// progress export fail with a message for the user.
        /// </summary>
        private long RetornaIdDaTarefa(Task task)
        {
            if (TarefaNaoEnviadaParaOCaldadex(task))
            {
                throw new ArgumentException("Há registros de avanço no Project em Tarefas não registradas no Planejamento do Caldadex. Atualize o Planejamento clicando em \"Enviar tarefas\" e cadastre os Custos Tarefas nas novas Tarefas.");
            }
            return long.Parse(task.Text30);
        }

        private bool TarefaNaoEnviadaParaOCaldadex(Task task)
        {
            List<int> tarefaEnviadaParaCaldadex = ConfigObraUnidadeService.GetNovasTarefasCopiadas();


            if (tarefaEnviadaParaCaldadex.Contains(task.UniqueID) || string.IsNullOrEmpty(task.Text28))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the stored Text28 when PercentComplete differs from it by less than 1 in the
        /// direction that rounding would take the stored value. Otherwise it returns
        /// PercentComplete. Example: Text28 "42.3" and PercentComplete 42 give a difference of -0.3
        /// that rounds down, so 42.3 is returned.
        /// </summary>
        private double getPercentualAcumulado(Task task)
        {
            var tarefasPercentualAcumuladoNovo = Convert.ToDouble(task.PercentComplete);
            var tarefasPercentualAcumuladoAnterior = Convert.ToDouble(task.Text28);

            double diferenca = tarefasPercentualAcumuladoNovo - tarefasPercentualAcumuladoAnterior;

            if (ValidaArredondamentoParaBaixo(task, diferenca) || ValidaArredondamentoParaCima(task, diferenca))
            {
                return Convert.ToDouble(task.Text28);
            }
            return Convert.ToDouble(task.PercentComplete);
        }

        private void AtualizaTexto28(Task task)
        {
            task.Text28 = Convert.ToString(task.PercentComplete);
        }

        /// <summary>
        /// Says whether the stored value rounds up under half-to-even: a fraction above 0.5, or
        /// exactly 0.5 when the integer part is odd. The positive difference must also be under one
        /// point.
        /// </summary>
        private static bool ValidaArredondamentoParaCima(Task task, double diferenca)
        {
            var valorInteiroAntesDaVirgula = Math.Truncate(Convert.ToDouble(task.Text28));

            bool arredondamentoParaCima = ValorDecimalDoPercentualMedidoOriginal(task, valorInteiroAntesDaVirgula) > 0.5;
            if (!IsPar(valorInteiroAntesDaVirgula))
            {
                arredondamentoParaCima = ValorDecimalDoPercentualMedidoOriginal(task, valorInteiroAntesDaVirgula) >= 0.5;
            }

            return arredondamentoParaCima && diferenca >= 0.0001 && diferenca <= 0.9999;
        }

        /// <summary>
        /// Mirror of ValidaArredondamentoParaCima. A fraction of exactly 0.5 rounds down when the
        /// integer part is even, and the difference must lie between -0.9999 and -0.0001.
        /// </summary>
        private static bool ValidaArredondamentoParaBaixo(Task task, double diferenca)
        {
            var valorInteiroAntesDaVirgula = Math.Truncate(Convert.ToDouble(task.Text28));

            bool arredondamentoParaBaixo = ValorDecimalDoPercentualMedidoOriginal(task, valorInteiroAntesDaVirgula) < 0.5;
            if (IsPar(valorInteiroAntesDaVirgula))
            {
                arredondamentoParaBaixo = ValorDecimalDoPercentualMedidoOriginal(task, valorInteiroAntesDaVirgula) <= 0.5; 
            }
            return arredondamentoParaBaixo && diferenca <= -0.0001 && diferenca >= -0.9999;
        }

        private static double ValorDecimalDoPercentualMedidoOriginal(Task task, double valorInteiroAntesDaVirgula) => Convert.ToDouble(task.Text28) - valorInteiroAntesDaVirgula;

        private static bool IsPar(double valorInteiroAntesDaVirgula) => (valorInteiroAntesDaVirgula % 2) == 0;

        internal void CarregaCalendarioDaObra(CalendarApiResponse calendario) => _project.ProjectStart = calendario.ProjectStartDate;

        /// <summary>
        /// Looks up the project's named base calendar, falling back to the project calendar. It
        /// applies the weekend flags, then adds holiday exceptions on other days. Each non-working
        /// weekend day in the project range is then set as working unless a holiday falls on it,
        /// and unnamed exceptions are labelled last.
        /// </summary>
        public void CarregaFolgas(List<FolgaApiResponse> folgas, CalendarApiResponse calendarApiResponse)
        {
            string nomeCalendario = _project.NomeCalendario();
            Calendar calendarioObra = GetCalendario(nomeCalendario, false);
            DeterminaSabadoEDomingoComoDiaTrabalhadoOuNaoTrabalhado(calendarApiResponse, calendarioObra);
            List<DateTime> diasFimDeSemana = ListaSabadosEDomingos(calendarApiResponse);
            CriaExcecoesParaFolgas(folgas, calendarApiResponse, calendarioObra);
            CriaExcecoesParaDiasTrabalhados(folgas, calendarApiResponse, calendarioObra, diasFimDeSemana);
            RenomeiaExcecoesSemDescricao(calendarioObra);
        }

        private static void RenomeiaExcecoesSemDescricao(Calendar calendarioObra)
        {
            var excecoesSemDescricao = calendarioObra.Exceptions.OfType<Microsoft.Office.Interop.MSProject.Exception>().Where(exception => exception.Name.Equals(""));
            foreach (Microsoft.Office.Interop.MSProject.Exception excecao in excecoesSemDescricao)
            {
                excecao.Name = "Sem descrição";
            }
        }

        private void CriaExcecoesParaDiasTrabalhados(List<FolgaApiResponse> folgas, CalendarApiResponse calendarApiResponse, Calendar calendarioObra, List<DateTime> diasFimDeSemana)
        {
            // Keeps only holidays that fall on a non-working weekend day. The match below needs
            // exact DateTime equality, so a holiday whose time of day differs from
            // ProjectStartDate never matches.
            var folgasHashSet = folgas.Where(folga => FolgaEmSabadosOuDomingo(calendarApiResponse, folga.Date)).ToHashSet();

            foreach (var dia in diasFimDeSemana)
            {
                if (folgasHashSet.Count(folga => folga.Date.Equals(dia)) == 0)
                {
                    // Sets the single calendar day as working, leaving the weekday default for
                    // that weekday unchanged.
                    Day diaTrabalhado = calendarioObra.Years[dia.Year].Months[dia.Month].Days[dia.Day];
                    diaTrabalhado.Working = true;
                }
            }
        }

        private void CriaExcecoesParaFolgas(List<FolgaApiResponse> folgas, CalendarApiResponse calendarApiResponse, Calendar calendarioObra)
        {
            foreach (var folga in folgas)
            {
                if (!FolgaEmSabadosOuDomingo(calendarApiResponse, folga.Date))
                {
                    // Adds a one-day exception, from the date to itself, named after the holiday.
                    // Holidays on non-working weekend days are handled in
                    // CriaExcecoesParaDiasTrabalhados instead.
                    calendarioObra.Exceptions.Add(PjExceptionType.pjDaily, folga.Date, folga.Date, 1, folga.description);
                }
            }
        }

        /// <summary>
        /// Steps one day at a time from project start to finish, inclusive. The list is empty when
        /// both Saturdays and Sundays are working days. Example: working Saturdays with non-working
        /// Sundays list only the Sundays.
        /// </summary>
        private List<DateTime> ListaSabadosEDomingos(CalendarApiResponse calendarApiResponse)
        {
            DateTime diaInicioObra = calendarApiResponse.ProjectStartDate;
            DateTime diaFinalObra = calendarApiResponse.ProjectFinishDate;
            List<DateTime> diasFimDeSemana = new List<DateTime>();
            while (diaInicioObra <= diaFinalObra && FimDeSemanaNaoTrabalhado(calendarApiResponse))
            {
                if (FolgaEmSabadosOuDomingo(calendarApiResponse, diaInicioObra))
                {
                    diasFimDeSemana.Add(diaInicioObra);
                }

                diaInicioObra = diaInicioObra.AddDays(1);
            }
            return diasFimDeSemana;
        }


        private static void DeterminaSabadoEDomingoComoDiaTrabalhadoOuNaoTrabalhado(CalendarApiResponse calendarApiResponse, Calendar calendarioObra)
        {
            calendarioObra.WeekDays[PjWeekday.pjSaturday].Working = calendarApiResponse.ConsiderSaturdaysAsWorkingDay;
            calendarioObra.WeekDays[PjWeekday.pjSunday].Working = calendarApiResponse.ConsiderSundaysAsWorkingDay;
        }

        private static bool FimDeSemanaNaoTrabalhado(CalendarApiResponse calendarApiResponse) => !calendarApiResponse.ConsiderSaturdaysAsWorkingDay || !calendarApiResponse.ConsiderSundaysAsWorkingDay;

        /// <summary>
        /// True only for a Sunday when Sundays are not working days, or a Saturday when Saturdays
        /// are not working days.
        /// </summary>
        public bool FolgaEmSabadosOuDomingo(CalendarApiResponse calendarApiResponse, DateTime dia)
        {
            return (!calendarApiResponse.ConsiderSundaysAsWorkingDay && dia.DayOfWeek.Equals(DayOfWeek.Sunday))
                || (!calendarApiResponse.ConsiderSaturdaysAsWorkingDay && dia.DayOfWeek.Equals(DayOfWeek.Saturday));
        }


        /// <summary>
        /// Matches the name exactly, searching the application's global base calendars or the
        /// project's own. When nothing matches it returns the project's calendar, so callers can
        /// only detect a miss by comparing names.
        /// </summary>
        public Calendar GetCalendario(string nomeCalendario, bool global)
        {
            var calendarios = global ? _project.Application.GlobalBaseCalendars : _project.BaseCalendars;
            foreach (Calendar calendario in calendarios)
            {
                if (calendario.Name.Equals(nomeCalendario))
                {

                    return calendario;
                }
            }
            return _project.Calendar;
        }

        /// <summary>
        /// True when a base calendar with the name exists, or when the fallback project calendar
        /// already carries that name.
        /// </summary>
        public bool CalendarioJaExiste()
        {
            string nomeCalendario = _project.NomeCalendario();
            var calendario = GetCalendario(nomeCalendario, false);
            return calendario.Name.Equals(nomeCalendario);
        }

        public bool ProjetoAtivoPossuiCalendarioCaldadex() => _project.Calendar.Name.Equals(_project.NomeCalendario());
    }
}

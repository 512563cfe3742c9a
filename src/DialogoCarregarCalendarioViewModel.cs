/*
 * Drives the progress dialog that loads the work's calendar and its days off from the Caldadex API
 * into the active Project file. The constructor sets the view fields and starts an async flow that
 * first fetches and loads the calendar. It then fetches the days off and loads them against that
 * same calendar response, so the calendar step must finish first. On success the dialog is marked
 * done. On any exception the error is saved to a file, the calendar bearing the project's calendar
 * name is deleted, and the error is tracked and shown; Retry reruns the whole flow.
 */
using Microsoft.Office.Interop.MSProject;
using WeltaRel.Common;
using WeltaRel.Config;
using WeltaRel.Project;
using WeltaRel.CaldadexApi;
using WeltaRel.Tracking;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WeltaRel
{
    public class DialogoCarregarCalendarioViewModel : DialogoBarraDeProgressoViewModel, IInformarProgresso
    {
        private const string TextoTitulo = "Calendário da Obra";
        private const string TextoCarregandoCalendario = "Carregando Calendário da Obra...";
        private const string TextoCarregandoFolgas = "Carregando Folgas da Obra...";
        private const string TextoSucesso = "Calendário Carregado Com Sucesso";
        private const string TextoFalha = "Falha ao Carregar Calendário";
        private const string CorBarraProgressoSucesso = "#FF06B025";
        private const string CorBarraProgressoErro = "#FFFF0017";

        private const string TrackCarregouCalendario = "Carregou Calendário do Caldadex";

        private readonly Microsoft.Office.Interop.MSProject.Project _project;
        private readonly ProjectService projectService;
        private readonly TrackAction _tracking;
        /// <summary>
        /// Set by GetCalendarioTask and read afterwards by GetFolgasTask; it holds the last fetched
        /// calendar and is replaced on each retry.
        /// </summary>
        private CalendarApiResponse _calendarApiResponse;

        public DialogoCarregarCalendarioViewModel()
        {
            _project = Globals.ThisAddIn.Application.ActiveProject;
            projectService = new ProjectService();
            _tracking = TrackingService.MixPanel().TrackAction();
            _tracking.DefineNomeAction(TrackCarregouCalendario);
            IniciaCamposDaView();
            // Not awaited: the constructor returns once the flow reaches its first await, and the
            // flow's own catch handles every failure.
            IniciaFluxoAsync();
        }

        private void IniciaCamposDaView()
        {
            TextoBotaoSucesso = "Próximo";
            TextoBotaoFalha = "Tentar Novamente";
            Progresso = 0;
            TituloJanela = TextoTitulo;
            TextoVisivel = TextoCarregandoCalendario;
            CorBarraProgresso = CorBarraProgressoSucesso;
        }

        private async void IniciaFluxoAsync()
        {
            try
            {
                Status = StatusDaOperacao.EmExecucao;
                await System.Threading.Tasks.Task.Delay(300);

                await GetCalendarioTask();
                await GetFolgasTask();

                Status = StatusDaOperacao.Sucesso;
                TextoVisivel = TextoSucesso;
                Concluir();
            }
            catch (System.Exception exception)
            {
                ConfigAppService.SalvaErroEmArquivo(exception.Message, exception.StackTrace);
                // Removes a calendar with the project's calendar name if one exists, so that a
                // retry reaches the creation branch in GetCalendarioTask again instead of keeping
                // the calendar left by the failed attempt.
                if (projectService.GetCalendario(_project.NomeCalendario(), false).Name.Equals(_project.NomeCalendario()))
                {
                    _project.Application.BaseCalendarDelete(_project.NomeCalendario());
                }
                TituloJanela = TextoFalha;
                TextoVisivel = TrataMensagensDeErros.RetornaMensagemDeErro(exception.Message);
                Status = StatusDaOperacao.Falha;
                CorBarraProgresso = CorBarraProgressoErro;
                // One new id ties the error record and the exception record together in tracking.
                Guid idErro = Guid.NewGuid();
                _tracking.RegistraErro(idErro.ToString());
                _tracking.RegistraExcecao(idErro.ToString(), exception.Message);
                Concluir();
            }
        }

        private async System.Threading.Tasks.Task GetCalendarioTask()
        {
            TextoVisivel = TextoCarregandoCalendario;
            ObraUnidade obraUnidade = Globals.ThisAddIn.Application.ActiveProject.ObraUnidade();
            _calendarApiResponse = await CaldadexService.GetInstance().FetchCalendar(obraUnidade);
            projectService.CarregaCalendarioDaObra(_calendarApiResponse);
            string nomeCalendario = _project.NomeCalendario();
            // The result of GetCalendario is checked by Name, and a mismatch is taken to mean that
            // no calendar with this name exists yet, so one is created.
            if (!projectService.GetCalendario(nomeCalendario, false).Name.Equals(nomeCalendario))
            {
                _project.Application.BaseCalendarCreate(nomeCalendario);
                Calendar calendarioObra = projectService.GetCalendario(nomeCalendario, false);
                DateTime startDate = _project.ReferenciaTemporalInicial();
                DateTime finishDate = _project.ReferenciaTemporalFinal();
                // Every weekday's first shift is set to the project's reference start and finish
                // times, and any exceptions the new calendar holds are then deleted.
                foreach (WeekDay day in calendarioObra.WeekDays)
                {
                    day.Shift1.Start = startDate;
                    day.Shift1.Finish = finishDate;
                }
                foreach (Microsoft.Office.Interop.MSProject.Exception exception in calendarioObra.Exceptions)
                {
                    exception.Delete();
                }
            }
        }

        private async System.Threading.Tasks.Task GetFolgasTask()
        {
            TextoVisivel = TextoCarregandoFolgas;
            ObraUnidade obraUnidade = Globals.ThisAddIn.Application.ActiveProject.ObraUnidade();
            List<FolgaApiResponse> folgas = await CaldadexService.GetInstance().FetchFolgas(obraUnidade);
            // With no days off it returns before Max is set or tracking is recorded, so nothing is
            // loaded.
            if (folgas.Count == 0) return;
            // Max is the denominator Proximo divides Current by to set Progresso; for example, 8
            // days off gives Max 8.
            Max = folgas.Count;
            _tracking.TotalDeFolgas(Max).RegistraSucesso();
            // Loads the days off using the calendar response stored by the previous step.
            new ProjectService().CarregaFolgas(folgas, _calendarApiResponse);
        }

        private void LancaExcecaoErroApi(TrackAction tracking, ApiException e)
        {
            TituloJanela = TextoFalha;
            TextoVisivel = TrataMensagensDeErros.RetornaMensagemDeErro(e.Message);
            CorBarraProgresso = CorBarraProgressoErro;
            Status = StatusDaOperacao.Falha;
            Concluir();
            if (tracking != null)
            {
                Guid idErro = Guid.NewGuid();
                tracking.RegistraErro(idErro.ToString());
                tracking.RegistraExcecao(idErro.ToString(), e.Message);
            }
        }

        public void Proximo()
        {
            Current++;
            Progresso = Current / Max;
        }

        internal override void Retry()
        {
            // Resets texts, colour and progress to their starting values before rerunning the
            // flow, clearing the failure state.
            IniciaCamposDaView();
            IniciaFluxoAsync();
        }
    }
}

/*
 * Checks the add-in's rules at their edges: when progress counts as changed, how a failed load
 * undoes itself, how days off meet the weekend flags, paging, how refusals and errors turn into
 * user messages, where the configuration is read from, and what tracked events carry. Tests set up
 * state with AddIn.Inicia and ConfiguraObra, write straight to the Servidor through the service
 * where a case needs other data, and wait on dialog view models with AddIn.Espera.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Mixpanel;
using MSProjectStub;
using WeltaRel.CaldadexApi;
using WeltaRel.CaldadexApi.Errors;
using WeltaRel.Config;
using WeltaRel.Project;
using WeltaRel.Tracking;
using Xunit;

namespace WeltaRel.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Builds a task for a send with no predecessors and, by default, dates in the week
        /// starting Monday 4 January 2027.
        /// </summary>
        private static ApiPut Tarefa(int id, string descricao, int nivel, string inicio = "2027-01-04", string fim = "2027-01-08") =>
            new ApiPut { id = id.ToString(), description = descricao, level = nivel, startDate = inicio, finishDate = fim, predecessors = new List<Predecessora>() };

        [Fact]
        public void ProgressIsSentOnlyWhenItChangedBeyondProjectsRounding()
        {
            var project = AddIn.Inicia();
            AddIn.ConfiguraObra();
            var service = new ProjectService();
            var alvenaria = project.Tarefa("4");

            // Sapatas keeps "20.5", which Project shows as 20%; "3.5" shows as 4%.
            alvenaria.Text28 = "3.5";
            // Alvenaria at 4 and Sapatas at 20 both match their rounded Text28, so no item is
            // built.
            alvenaria.PercentComplete = 4;
            Assert.Empty(service.RecuperaProgressLogParaApi(project.ObraUnidade()));

            alvenaria.PercentComplete = 5;
            var item = service.RecuperaProgressLogParaApi(project.ObraUnidade()).Single();
            // The item carries PercentComplete (5), not Text28, and the unit from Number2 (3).
            Assert.Equal((4, 3, 5.0), (item.taskId, item.buildingUnitId, item.cumulativePercentage));

            // A task never sent has no id; rather than skipping it, the whole call throws and
            // names the Enviar tarefas step.
            project.Tasks.Add("Nunca enviada").PercentComplete = 10;
            var erro = Assert.Throws<ArgumentException>(() => service.RecuperaProgressLogParaApi(project.ObraUnidade()));
            Assert.Contains("Enviar tarefas", erro.Message);
        }

        [Fact]
        public async Task ATaskAtALevelProjectRefusesRemovesEveryTask()
        {
            var project = AddIn.Inicia();
            // Telhado at level 3 sits directly under a level-1 task, skipping level 2.
            await CaldadexService.GetInstance().SendTasks(project.ObraUnidade(), new List<ApiPut> { Tarefa(1, "Cobertura", 1), Tarefa(2, "Telhado", 3) }, true);

            var viewModel = AddIn.Espera(new DialogoCarregarTarefasViewModel());

            Assert.StartsWith("Erro ao criar tarefa 'Telhado' no nível '3'.", viewModel.TextoVisivel);
            // The failure removes Cobertura too, so a failed load leaves no tasks at all.
            Assert.Equal(0, project.Tasks.Count);
        }

        [Fact]
        public void WeekendDaysOffStayOffAndTheOtherWeekendDaysWork()
        {
            var calendario = (ProjectCalendar)AddIn.Inicia().Calendar;
            // In 2027 the 6th of January is a Wednesday, the 9th and 16th are Saturdays and the
            // 10th and 17th Sundays.
            var folgas = new List<FolgaApiResponse>
            {
                new FolgaApiResponse { Date = new DateTime(2027, 1, 9), description = "Sábado parado" },
                new FolgaApiResponse { Date = new DateTime(2027, 1, 6), description = "Feriado" }
            };
            var semFimDeSemana = new CalendarApiResponse { ProjectStartDate = new DateTime(2027, 1, 4), ProjectFinishDate = new DateTime(2027, 1, 17) };

            new ProjectService().CarregaFolgas(folgas, semFimDeSemana);

            // With neither weekend flag, the Wednesday and Saturday folgas are off, the other
            // weekend days in the range work, and only Feriado becomes an exception.
            Assert.Equal(new[] { false, false, true, true, true }, new[] { 6, 9, 10, 16, 17 }.Select(dia => calendario.IsWorking(new DateTime(2027, 1, dia))));
            Assert.Equal("Feriado", calendario.Exceptions.Cast<CalendarException>().Single().Name);

            // A fresh project, so nothing from the first run carries over.
            calendario = (ProjectCalendar)AddIn.Inicia().Calendar;
            var comFimDeSemana = new CalendarApiResponse { ProjectStartDate = semFimDeSemana.ProjectStartDate, ProjectFinishDate = semFimDeSemana.ProjectFinishDate, ConsiderSaturdaysAsWorkingDay = true, ConsiderSundaysAsWorkingDay = true };

            new ProjectService().CarregaFolgas(folgas, comFimDeSemana);

            // With both flags set, both folgas are off and both become exceptions, while the other
            // weekend days still work.
            Assert.Equal(new[] { false, false, true, true }, new[] { 6, 9, 10, 16 }.Select(dia => calendario.IsWorking(new DateTime(2027, 1, dia))));
            Assert.Equal(new[] { "Feriado", "Sábado parado" }, calendario.Exceptions.Cast<CalendarException>().Select(e => e.Name).OrderBy(n => n));
        }

        [Fact]
        public async Task CaldadexServiceReadsEveryPage()
        {
            var project = AddIn.Inicia();
            var tarefas = Enumerable.Range(1, 250).Select(id => Tarefa(id, "Tarefa " + id, 1)).ToList();
            // 250 tasks are sent; reading them all back in order shows FetchTasks follows every
            // page the Servidor returns.
            await CaldadexService.GetInstance().SendTasks(project.ObraUnidade(), tarefas, true);

            var lidas = await CaldadexService.GetInstance().FetchTasks(project.ObraUnidade());

            Assert.Equal(Enumerable.Range(1, 250), lidas.Select(tarefa => tarefa.id));
        }

        [Fact]
        public async Task RefusedSendsReachTheCallerWithTheirMessages()
        {
            var project = AddIn.Inicia();
            var semSapatas = new List<ApiPut> { Tarefa(1, "Fundação", 1), Tarefa(2, "Escavação", 2) };

            // A send with false as its last argument that leaves out task 3 is refused with a
            // message containing "custos", and task 3 is still on the Servidor afterwards.
            var custos = await Assert.ThrowsAsync<HttpGenericException>(() => CaldadexService.GetInstance().SendTasks(project.ObraUnidade(), semSapatas, false));
            Assert.Contains("custos", custos.Message.ToLower());
            Assert.Contains((await CaldadexService.GetInstance().FetchTasks(project.ObraUnidade())), tarefa => tarefa.id == 3);

            var foraDaObra = new List<ApiPut> { Tarefa(1, "Fundação", 1, "2027-01-04", "2027-04-01") };
            // A finish in April falls outside the obra's range; RetornaMensagemDeErro turns the
            // raw message into the user's text.
            var intervalo = await Assert.ThrowsAsync<HttpGenericException>(() => CaldadexService.GetInstance().SendTasks(project.ObraUnidade(), foraDaObra, true));
            Assert.Equal("Intervalo de data inválido. Há Tarefas que estão fora do intervalo de início e fim da Obra do Calendário do Caldadex.", TrataMensagensDeErros.RetornaMensagemDeErro(intervalo.Message));

            AddIn.ConfiguraObra();
            // 10 is below the 20.5 already measured for Sapatas, so the measurement is refused and
            // Text28 keeps 20.5.
            project.Tarefa("3").PercentComplete = 10;
            var negativa = AddIn.Espera(new DialogoEnviarAcompanhamentoViewModel());
            Assert.StartsWith("Um dos itens está com a quantidade medida acumulada inferior", negativa.TextoVisivel);
            Assert.Equal("20.5", project.Tarefa("3").Text28);
        }

        [Fact]
        public async Task LoadFailuresShowTheirMessages()
        {
            var project = AddIn.Inicia();
            // Progress of 120 written straight to the Servidor makes the next task load fail.
            await CaldadexService.GetInstance().SendProgressLog(project.ObraUnidade(), new List<ProgressLogItem> { new ProgressLogItem { buildingUnitId = 3, taskId = 4, cumulativePercentage = 120 } });
            Assert.StartsWith("Há no Caldadex pelo menos uma Tarefa com \"% Acumulado Atual\" superior a 100%", AddIn.Espera(new DialogoCarregarTarefasViewModel()).TextoVisivel);

            // Replacing the client with a wrong password fails authentication, and the dialog
            // shows its failure title, text and Falha status.
            CaldadexService.GetInstance().UpdateWebClient(new ConfigApp("construtora", "integracao", "errada"));
            var login = AddIn.Espera(new DialogoCarregarTarefasViewModel());
            Assert.Equal(("Falha ao Carregar Tarefas", "Houve uma falha na autenticação. Por favor, verifique as configurações de integração", DialogoBarraDeProgressoViewModel.StatusDaOperacao.Falha), (login.TituloJanela, login.TextoVisivel, login.Status));

            // The Servidor has no calendar for obra 99.
            project = AddIn.Inicia(obra: 99);
            var calendario = AddIn.Espera(new DialogoCarregarCalendarioViewModel());
            Assert.Equal(("Calendário não encontrado para esta Obra.", DialogoBarraDeProgressoViewModel.StatusDaOperacao.Falha), (calendario.TextoVisivel, calendario.Status));

            project.Number1 = 12;
            project.Number2 = 9;
            // After the obra and unit change, InicializaArquivo runs again, as Inicia does, before
            // the load.
            ConfigObraUnidadeService.InicializaArquivo();
            Assert.Equal("Unidade Construtiva inexistente no Caldadex.", AddIn.Espera(new DialogoCarregarTarefasViewModel()).TextoVisivel);
            project.Number2 = 0;
            // A unit of 0 counts as not configured.
            Assert.False(project.IsObraConfigurada());
        }

        [Theory]
        [InlineData("GET", "building-projects/12/sheets/3/tasks", "o \"GET Tarefas\"")]
        [InlineData("PUT", "building-projects/12/sheets/3/tasks", "o \"PUT Tarefas\"")]
        [InlineData("GET", "building-projects/12/progress-logs/1/items/3", "1 dos 3 \"GET Registro de medição\"")]
        [InlineData("POST", "building-projects/12/progress-logs", "o \"POST Registro de medição\"")]
        [InlineData("GET", "building-projects/progress-logs", "1 dos 3 \"GET Registro de medição\"")]
        [InlineData("GET", "building-projects/12/calendar/days-off", "o \"GET folgas\"")]
        [InlineData("GET", "building-projects/12/calendar", "o \"GET Calendários\"")]
        public void APermissionRefusalNamesTheRefusedCall(string metodo, string caminho, string chamada)
        {
            AddIn.Inicia();
            // The path starts with the subdomain from Text1, and the message names the call by
            // method and path; both progress-log GETs give the same name.
            var recusa = new HttpAuthorizationException(metodo, "/construtora/public/api/v1/" + caminho);

            Assert.StartsWith("Você não possui autorização para utilizar  " + chamada, TrataMensagensDeErros.RetornaMensagemDeErro(recusa.Message));
        }

        [Fact]
        public void ACancelledTaskAsksForARestart()
        {
            AddIn.Inicia();

            // This exact text is mapped to the advice to restart Project.
            Assert.Equal("Falha de sincronização. Reinicie o MS Project e tente novamente.", TrataMensagensDeErros.RetornaMensagemDeErro("Uma tarefa foi cancelada."));
        }

        [Fact]
        public void TheConfigurationComesFromTheProjectThenTheSettingsThenTheFile()
        {
            var project = AddIn.Inicia();
            // Updating the integration data does not create config.json in the data folder.
            ConfigAppService.InicializaArquivo();
            ConfigAppService.AtualizaDadosDeIntegracao("arquivo", "usuario-arquivo", "senha-arquivo");
            Assert.False(File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CaldadexProject", "config.json")));
            // While Text1 is set, the project's value wins over the file.
            Assert.Equal("construtora", ConfigAppService.RecuperaDadosDeConfiguracao().caldadexUrl);

            project.Text1 = "";
            try
            {
                // With Text1 empty, Settings.caldadexUrl is used; the finally empties it again
                // because later tests share Settings.
                Properties.Settings.Default.caldadexUrl = "configuracao";
                Assert.Equal("configuracao", ConfigAppService.RecuperaDadosDeConfiguracao().caldadexUrl);
            }
            finally
            {
                Properties.Settings.Default.caldadexUrl = "";
            }
            // With both empty, all three fields come from the file, even though Text2 and Text3
            // are still set on the project.
            var doArquivo = ConfigAppService.RecuperaDadosDeConfiguracao();
            Assert.Equal(("arquivo", "usuario-arquivo", "senha-arquivo"), (doArquivo.caldadexUrl, doArquivo.usuarioApi, doArquivo.senhaApi));
        }

        [Fact]
        public void TrackedEventsCarryTheObraAndTheOutcome()
        {
            AddIn.Inicia();
            // A unique name and error id keep events from other tests out of the match, since
            // Events is static.
            var nome = "Teste " + Guid.NewGuid();
            var idErro = Guid.NewGuid().ToString();

            TrackingService.MixPanel().TrackAction().DefineNomeAction(nome).RegistraSucesso();
            TrackingService.MixPanel().TrackAction().DefineNomeAction(nome).RegistraErro(idErro);
            TrackingService.MixPanel().TrackAction().RegistraExcecao(idErro, "falhou");

            var eventos = new List<KeyValuePair<string, IDictionary<string, object>>>();
            // Waits up to 250 × 20 ms = 5 seconds until the three expected events have arrived.
            for (var espera = 0; espera < 250 && eventos.Count < 3; espera++)
            {
                Thread.Sleep(20);
                eventos = MixpanelClient.Events.Select(e => new KeyValuePair<string, IDictionary<string, object>>(e.Key, (IDictionary<string, object>)e.Value))
                    .Where(e => e.Key == "Plugin Project - " + nome || e.Value.TryGetValue("IdErro", out var id) && (string)id == idErro).ToList();
            }

            var sucesso = eventos.Single(e => e.Key == "Plugin Project - " + nome && (bool)e.Value["Sucesso"]).Value;
            // The success event carries obra 12 and unit 3 from Inicia as strings, and no IdErro.
            Assert.Equal(("12", "3", false), ((string)sucesso["Obra"], (string)sucesso["UnidadeConstrutiva"], sucesso.ContainsKey("IdErro")));
            var erro = eventos.Single(e => e.Key == "Plugin Project - " + nome && !(bool)e.Value["Sucesso"]).Value;
            Assert.Equal(idErro, erro["IdErro"]);
            // RegistraExcecao's event has a fixed name, the id and the message, and no Sucesso.
            var excecao = eventos.Single(e => e.Key == "Plugin Project - Erro Plugin Project").Value;
            Assert.Equal((idErro, "falhou", false), ((string)excecao["IdErro"], (string)excecao["MensagemErro"], excecao.ContainsKey("Sucesso")));
        }
    }
}

/*
 * Runs the add-in's jobs end to end against the Servidor: the connection test, calendar and task
 * loads, sending new tasks and progress, and giving copied tasks new ids. Each test first calls
 * AddIn.Inicia for a fresh project and server, most then run ConfiguraObra, change the project,
 * and check the outcome both on the project's tasks and through the service's fetch calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using MSProjectStub;
using WeltaRel.CaldadexApi;
using WeltaRel.Config;
using WeltaRel.Project;
using Xunit;

namespace WeltaRel.Tests
{
    public class JobTests
    {
        [Fact]
        public async Task TestarConexaoChecksInternetSubdomainAndLogin()
        {
            AddIn.Inicia();
            async Task<string> Testa(string subdominio, string senha)
            {
                // A new log view model per run keeps each run's TextoLog apart.
                var log = new DialogoTestarConexaoViewModel();
                await new TesteConexao(log, new ConfigApp(subdominio, "integracao", senha)).IniciarTeste();
                return log.TextoLog;
            }

            // With the right subdomain and password all three checks pass, giving four log lines
            // once split on newlines.
            Assert.Equal(new[] { "Iniciando testes...", "Testando conexão com a internet [Ok]", "Testando acesso ao subdomínio [Ok]", "Testando autenticação com Usuário e Senha [Ok]" }, (await Testa("construtora", "senha-api")).Split('\n'));
            Assert.EndsWith("Testando autenticação com Usuário e Senha [Falha ao autenticar]", await Testa("construtora", "errada"));
            // An unknown subdomain ends the log at the subdomain step, so authentication is never
            // tried.
            Assert.EndsWith("Testando acesso ao subdomínio [Erro]", await Testa("outra", "senha-api"));

            var internet = Properties.Settings.Default.enderecoTesteInternet;
            // Pointing the internet check at port 1 on loopback makes it fail; the finally
            // restores the Servidor's address for later tests.
            Properties.Settings.Default["enderecoTesteInternet"] = "http://127.0.0.1:1/";
            try
            {
                var semInternet = new DialogoTestarConexaoViewModel();
                await new TesteConexao(semInternet, new ConfigApp("construtora", "integracao", "senha-api")).IniciarTeste();
                // The run stops at the first failed step and leaves Running false.
                Assert.Equal(("Testando conexão com a internet [Erro]", false), (semInternet.TextoLog.Split('\n').Last(), semInternet.Running));
            }
            finally
            {
                Properties.Settings.Default["enderecoTesteInternet"] = internet;
            }
        }

        [Fact]
        public void CarregarCalendarioCreatesTheObraCalendar()
        {
            var project = AddIn.Inicia();

            var viewModel = AddIn.Espera(new DialogoCarregarCalendarioViewModel());

            Assert.Equal("Calendário Carregado Com Sucesso", viewModel.TextoVisivel);
            // The calendar step also sets ProjectStart, here 4 January 2027.
            Assert.Equal(new DateTime(2027, 1, 4), project.ProjectStart);
            // The base calendar's name ends in the obra number Inicia put in Number1 (12).
            var calendario = project.BaseCalendars.Cast<ProjectCalendar>().Single(c => c.Name == "Caldadex Obra 12");
            var excecoes = calendario.Exceptions.Cast<CalendarException>().ToList();
            // A day off without a description is named "Sem descrição", and every exception spans
            // a single day.
            Assert.Equal(new[] { "Carnaval 2027-02-09", "Sem descrição 2027-01-17" }, excecoes.Select(e => $"{e.Name} {e.Start:yyyy-MM-dd}").OrderBy(e => e));
            Assert.All(excecoes, e => Assert.Equal(e.Start, e.Finish));
            Assert.Equal(false, ((ProjectWeekDay)calendario.WeekDays[7]).Working);
            Assert.Equal(true, ((ProjectWeekDay)calendario.WeekDays[1]).Working);
        }

        [Fact]
        public async Task CarregarTarefasCreatesTheUnitsTasks()
        {
            var project = AddIn.Inicia();

            var viewModel = AddIn.ConfiguraObra();

            Assert.Equal("Tarefas Carregadas Com Sucesso", viewModel.TextoVisivel);
            var tarefas = project.Tasks.Cast<ProjectTask>().ToList();
            // Text30 keeps the back-office id, and OutlineLevel nests Escavação and Sapatas under
            // Fundação.
            Assert.Equal(new[] { "1 1 Fundação", "2 2 Escavação", "3 2 Sapatas", "4 1 Alvenaria" }, tarefas.Select(t => $"{t.Text30} {t.OutlineLevel} {t.Name}"));
            // Predecessors uses Project's notation: "3SS+1d" is start-to-start on task 3 with one
            // day of lag.
            Assert.Equal(new[] { "", "", "2", "3SS+1d" }, tarefas.Select(t => t.Predecessors));
            // PercentComplete is the whole number Project shows, while Text28 keeps the exact
            // value loaded (20.5 shows as 20); the summary task has no Text28.
            Assert.Equal(new[] { 0, 100, 20, 0 }, tarefas.Select(t => (int)t.PercentComplete));
            Assert.Equal(new[] { "", "100", "20.5", "0" }, tarefas.Select(t => t.Text28));
            Assert.Equal(new DateTime(2027, 1, 11, 9, 0, 0), project.Tarefa("3").Start);
            Assert.Equal(new DateTime(2027, 1, 29, 17, 0, 0), project.Tarefa("1").Finish);
            // A plain load records no copied tasks.
            Assert.Empty(ConfigObraUnidadeService.GetNovasTarefasCopiadas());

            // A fresh start, with tasks written straight to the Servidor whose ids are far from
            // their row numbers.
            project = AddIn.Inicia();
            var predecessora = new Predecessora { taskNumber = 40000, timeUnit = "MINUTES", relationType = "FINISH_START" };
            await CaldadexService.GetInstance().SendTasks(project.ObraUnidade(), new List<ApiPut>
            {
                new ApiPut { id = "40000", description = "Reboco", level = 1, startDate = "2027-01-04", finishDate = "2027-01-08", predecessors = new List<Predecessora>() },
                new ApiPut { id = "40001", description = "Pintura", level = 1, startDate = "2027-01-11", finishDate = "2027-01-15", predecessors = new List<Predecessora> { predecessora } }
            }, true);
            Assert.Equal("Tarefas Carregadas Com Sucesso", AddIn.Espera(new DialogoCarregarTarefasViewModel()).TextoVisivel);
            // Pintura's predecessor 40000 becomes "1", the Project ID of the row whose Text30 is
            // 40000, so links are mapped through Text30.
            Assert.Equal("1", project.Tarefa("40001").Predecessors);
        }

        [Fact]
        public async Task EnviarTarefasSendsTheNewTaskWithItsPredecessor()
        {
            var project = AddIn.Inicia();
            AddIn.ConfiguraObra();
            // A task added by hand has no Text30 until GeraIdsParaTasksNovas gives it one.
            var nova = (ProjectTask)project.Tasks.Add("Pintura");
            nova.TaskDependencies.Add(project.Tarefa("4"));

            var service = new ProjectService();
            service.GeraIdsParaTasksNovas();
            // GetUninitializedObject builds the view model without running its constructor, only
            // to pass it to RecuperaTasksParaApi.
            var dialogo = (DialogoEnviarTarefasViewModel)FormatterServices.GetUninitializedObject(typeof(DialogoEnviarTarefasViewModel));
            await CaldadexService.GetInstance().SendTasks(project.ObraUnidade(), service.RecuperaTasksParaApi(dialogo), false);

            // The new id is 5, one past the highest loaded id, 4.
            Assert.Equal("5", nova.Text30);
            var enviada = (await CaldadexService.GetInstance().FetchTasks(project.ObraUnidade())).Single(t => t.id == 5);
            Assert.Equal("Pintura", enviada.description);
            var predecessora = enviada.predecessors.Single();
            // A link made in Project goes out as a FINISH_START predecessor on taskNumber 4 with
            // MINUTES as its unit.
            Assert.Equal((4, "FINISH_START", "MINUTES"), (predecessora.taskNumber, predecessora.relationType, predecessora.timeUnit));
        }

        [Fact]
        public async Task EnviarAcompanhamentoCreatesAMeasurement()
        {
            var project = AddIn.Inicia();
            AddIn.ConfiguraObra();
            // Only Alvenaria's progress changes, so the measurement holds a single item.
            project.Tarefa("4").PercentComplete = 30;

            var viewModel = AddIn.Espera(new DialogoEnviarAcompanhamentoViewModel());

            Assert.Equal("Registro de Medição criado com êxito no Acompanhamento do Engenharia", viewModel.TextoVisivel);
            var medicao = await CaldadexService.GetInstance().FetchAcompanhamento(project.ObraUnidade());
            Assert.Equal(2, medicao.measurementNumber);
            var item = (await CaldadexService.GetInstance().FetchItensAcompanhamento(medicao, project.ObraUnidade())).Single();
            Assert.Equal((4, 30.0), (item.taskId, item.cumulativePercentage));
            // After a successful send Text28 takes the new percentage, so later sends compare
            // against 30.
            Assert.Equal("30", project.Tarefa("4").Text28);
        }

        [Fact]
        public void ACopiedTaskIsRecordedAndGetsANewId()
        {
            var project = AddIn.Inicia();
            AddIn.ConfiguraObra();
            Assert.Empty(ConfigObraUnidadeService.GetNovasTarefasCopiadas());

            // A task whose Text30 and Text28 repeat task 4's, as a copied row would.
            var copia = (ProjectTask)project.Tasks.Add();
            copia.Text30 = "4";
            copia.Text28 = "0";
            new ProjectService().GeraIdsParaTasksNovas();

            // The copy's UniqueID is recorded, it gets id 5 and an empty Text28, and the original
            // keeps 4.
            Assert.Equal(new[] { copia.UniqueID }, ConfigObraUnidadeService.GetNovasTarefasCopiadas());
            Assert.Equal(("5", ""), (copia.Text30, copia.Text28));
            Assert.Equal("4", project.Tarefa("4").Text30);
        }
    }
}

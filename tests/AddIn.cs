/*
 * Gives each test a fresh add-in on a new project, wired to one local Servidor shared by the whole
 * run. The static field starts that Servidor once and points the add-in's settings at it. Inicia
 * resets the Servidor, clears the data folder, starts the add-in and fills the project's
 * integration fields before the configuration files and the web client are built from them. Espera
 * waits on a dialog view model, and ConfiguraObra chains the two loads.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BackOffice;
using MSProjectStub;
using WeltaRel.CaldadexApi;
using WeltaRel.Config;
using WeltaRel.Project;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WeltaRel.Tests
{
    /// <summary>
    /// Starts the add-in as Project's host does, on a new project that holds what the
    /// configuration dialog saves for the seeded obra, against one back-office replacement.
    /// </summary>
    static class AddIn
    {
        /// <summary>
        /// Built once, when the class is first used, so every test shares this Servidor and the
        /// settings it sets.
        /// </summary>
        private static readonly Servidor Servidor = IniciaServidor();

        private static Servidor IniciaServidor()
        {
            // Port 0 makes the OS pick a free port; the listener is stopped at once so the
            // Servidor can bind that port.
            var porta = new TcpListener(IPAddress.Loopback, 0);
            porta.Start();
            var endereco = $"http://127.0.0.1:{((IPEndPoint)porta.LocalEndpoint).Port}/";
            porta.Stop();
            var servidor = new Servidor(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json"));
            servidor.Start(new Uri(endereco).Port);
            // Both the API and the internet check point at the same Servidor, so every call stays
            // on loopback.
            Properties.Settings.Default["enderecoApi"] = endereco;
            Properties.Settings.Default["enderecoTesteInternet"] = endereco;
            return servidor;
        }

        public static ProjectDocument Inicia(long obra = 12)
        {
            Servidor.Reinicia();
            // Deleting the folder drops any file an earlier test left, so the InicializaArquivo
            // calls below start without it.
            var pasta = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CaldadexProject");
            if (Directory.Exists(pasta))
            {
                Directory.Delete(pasta, true);
            }
            var application = new ProjectApplication();
            new ThisAddIn(new Microsoft.Office.Tools.Factory(), application).Startup();
            var project = (ProjectDocument)application.ActiveProject;
            // These fields are set before the files are initialised and before UpdateWebClient
            // reads the configuration, so the client uses this subdomain, user and password, obra
            // (Number1) and unit (Number2).
            project.Text1 = "construtora";
            project.Text2 = "integracao";
            project.Text3 = "senha-api";
            project.Number1 = obra;
            project.Number2 = 3;
            ConfigAppService.InicializaArquivo();
            ConfigObraUnidadeService.InicializaArquivo();
            CaldadexService.GetInstance().UpdateWebClient(ConfigAppService.RecuperaDadosDeConfiguracao());
            return project;
        }

        public static T Espera<T>(T viewModel) where T : DialogoBarraDeProgressoViewModel
        {
            var relogio = Stopwatch.StartNew();
            // Checks every 20 ms for at most 30 seconds; the Assert after the loop turns a timeout
            // into a failed test instead of a hang.
            while (viewModel.Progresso != 2 && relogio.Elapsed < TimeSpan.FromSeconds(30))
            {
                Thread.Sleep(20);
            }
            Assert.Equal(2, viewModel.Progresso);
            return viewModel;
        }

        /// <summary>
        /// Configurar Obra's two steps, the obra's calendar and the unit's tasks, with the flag its
        /// use case sets.
        /// </summary>
        public static DialogoCarregarTarefasViewModel ConfiguraObra()
        {
            // The finally clears the flag even when Espera fails, so later tests don't start with
            // it set.
            ProjectService.executandoTarefa = true;
            try
            {
                Espera(new DialogoCarregarCalendarioViewModel());
                return Espera(new DialogoCarregarTarefasViewModel());
            }
            finally
            {
                ProjectService.executandoTarefa = false;
            }
        }

        /// <summary>
        /// Single fails when no task or more than one task carries that Text30, so a duplicate id
        /// fails the test here.
        /// </summary>
        public static ProjectTask Tarefa(this ProjectDocument project, string text30) => project.Tasks.Cast<ProjectTask>().Single(task => task.Text30 == text30);
    }
}

/*
 * Times one user action in the open Microsoft Project document and reports it through a
 * TrackingService. The constructor reads the obra code, unidade code and add-in version from the
 * active project, then starts a stopwatch. Chained setters add optional counts and the action
 * name. One of the Registra methods then stops the clock and passes the object to the service,
 * which calls Data to build the event properties. Exception reports replace the name with a fixed
 * error name, and Data checks for that name to add error fields instead of a success flag.
 */
using System.Diagnostics;
using System.Dynamic;
using WeltaRel.Project;

namespace WeltaRel.Tracking
{
    internal class TrackAction : ITrackAction
    {
        /// <summary>
        /// Fixed name for exception reports; MontaCamposCondicionais compares the name against it
        /// to choose which fields to add.
        /// </summary>
        private const string ErroPlugin = "Erro Plugin Project";
        private readonly TrackingService _trackingService;
        private readonly Microsoft.Office.Interop.MSProject.Project _project;
        private readonly Properties.Settings _settings;
        private readonly string _obra;
        private readonly string _unidade;
        private readonly string _addInVersion;
        /// <summary>
        /// Started in the constructor and stopped by each Registra method, so Duration covers the
        /// time from creation to the report.
        /// </summary>
        private readonly Stopwatch _stopwatch = new Stopwatch();
        /// <summary>
        /// Starts as true and only Enviar changes it.
        /// </summary>
        private bool _sucesso = true;
        private string _name;
        private string _idErro;
        private string _mensagemErro;
        /// <summary>
        /// Nullable so that Data adds the count only when TotalDeTarefas was called.
        /// </summary>
        private int? _quantidadeTarefas;
        private int? _quantidadeFolgas;
        string ITrackAction.Name
        {
            get => _name;
            set => _name = value;
        }

        public TrackAction(TrackingService trackingService)
        {
            _settings = Properties.Settings.Default;
            _project = Globals.ThisAddIn.Application.ActiveProject;
            _trackingService = trackingService;
            _obra = _project.ObraUnidade().CodigoObra.ToString();
            _unidade = _project.ObraUnidade().CodigoUnidade.ToString();
            _addInVersion = _project.AddInVersion();
            _stopwatch.Start();
        }

        /// <summary>
        /// Returns this so that setters can be chained before a Registra call.
        /// </summary>
        public TrackAction TotalDeTarefas(int quantidadeTarefas)
        {
            _quantidadeTarefas = quantidadeTarefas;
            return this;
        }

        public TrackAction TotalDeFolgas(int quantidadeFolgas)
        {
            _quantidadeFolgas = quantidadeFolgas;
            return this;
        }

        public TrackAction DefineNomeAction(string nomeAction)
        {
            _name = nomeAction;
            return this;
        }
        public void RegistraSucesso() => Enviar(true);
        public void RegistraErro(string idErro)
        {
            _idErro = idErro;
            Enviar(false);
        }
        /// <summary>
        /// Skips Enviar, so _sucesso keeps its value; the fixed name makes Data send IdErro and
        /// MensagemErro but no Sucesso.
        /// </summary>
        public void RegistraExcecao(string idErro, string mensagemErro)
        {
            _name = ErroPlugin;
            _idErro = idErro;
            _mensagemErro = mensagemErro;
            _stopwatch.Stop();
            _trackingService.Enviar(this);
        }
        private void Enviar(bool sucesso)
        {
            _sucesso = sucesso;
            _stopwatch.Stop();
            _trackingService.Enviar(this);
        }

        public dynamic Data()
        {
            // An ExpandoObject lets TrackingService add Usuario and Cliente to the same object
            // afterwards.
            dynamic data = new ExpandoObject();
            data.Duration = _stopwatch.ElapsedMilliseconds;
            data.Obra = _obra ?? Properties.Resources.mensagem_sem_informação;
            data.UnidadeConstrutiva = _unidade ?? Properties.Resources.mensagem_sem_informação;
            data.VersaoProject = _project.Application.Version;
            data.VersaoAddIn = _addInVersion;
            data.distinct_id = _settings.usuarioApi;
            MontaCamposCondicionais(data);
            return data;
        }

        private void MontaCamposCondicionais(dynamic data)
        {
            if (_quantidadeTarefas.HasValue)
                data.QuantidadeTarefas = _quantidadeTarefas;

            if (_quantidadeFolgas.HasValue)
                data.QuantidadeFolgas = _quantidadeFolgas;

            if (_name.Equals(ErroPlugin))
            {
                data.IdErro = _idErro;
                data.MensagemErro = _mensagemErro;
            }
            else
            {
                data.Sucesso = _sucesso;
                // After RegistraErro, Sucesso is false and the error id is added; after
                // RegistraSucesso, only Sucesso true is sent.
                if (!_sucesso) data.IdErro = _idErro;
            }

        }
    }
}

/*
 * Sends tracking events to a provider and adds the client and user read from the app
 * configuration. MixPanel builds a service backed by the Mixpanel provider. TrackAction creates
 * actions bound to this service, and their Registra methods call Enviar.
 */
using WeltaRel.Config;
using WeltaRel.Tracking.Mixpanel;

namespace WeltaRel.Tracking
{
    internal class TrackingService
    {
        private readonly ITrackingProvider _provider;
        private readonly Microsoft.Office.Interop.MSProject.Project _activeProject = Globals.ThisAddIn.Application.ActiveProject;
        private string _cliente;
        private string _usuário;
        public static TrackingService MixPanel() => new TrackingService(new MixPanelTrackingProvider(Properties.Resources.Token_MixPanel));


        public TrackingService(ITrackingProvider provider)
        {
            _provider = provider;
            var configApp = ConfigAppService.RecuperaDadosDeConfiguracao();
            _cliente = configApp.caldadexUrl ?? Properties.Resources.mensagem_sem_informação;
            _usuário = configApp.usuarioApi ?? Properties.Resources.mensagem_sem_informação;
        }

        public TrackAction TrackAction()
        {
            return new TrackAction(this);
        }

        internal void Enviar(ITrackAction trackAction)
        {
            dynamic data = trackAction.Data();
            data.Usuario = _usuário;
            data.Cliente = _cliente;
            // The event name gets a fixed prefix, so an action named "X" is sent as "Plugin
            // Project - X".
            _provider.Send("Plugin Project - " + trackAction.Name, data);
        }
    }
}

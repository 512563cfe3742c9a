/*
 * Sends tracking events through a Mixpanel client made from the given token.
 */
using Mixpanel;
using System.Threading.Tasks;

namespace WeltaRel.Tracking.Mixpanel
{
    class MixPanelTrackingProvider : ITrackingProvider
    {
        private readonly MixpanelClient _client;
        public MixPanelTrackingProvider(string token)
        {
            _client = new MixpanelClient(token);
        }

        public void Send(string actionName, object data)
        {
            // Runs without being awaited, so Send returns at once and the caller never sees a
            // TrackAsync failure.
            Task.Run(async () => await _client.TrackAsync(actionName, (dynamic)data));
        }
    }
}

// Stand-in for Mixpanel's MixpanelClient (the mixpanel-csharp package, not served here): only the
// members the add-in calls. An analytics service is not rebuilt: each event is kept in memory, in
// Events, for the host and the tests to read, and nothing is sent.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Mixpanel
{
    public class MixpanelClient
    {
        public static readonly ConcurrentQueue<KeyValuePair<string, object>> Events = new ConcurrentQueue<KeyValuePair<string, object>>();

        public MixpanelClient(string token)
        {
        }

        public Task<bool> TrackAsync(string @event, object properties)
        {
            Events.Enqueue(new KeyValuePair<string, object>(@event, properties));
            return Task.FromResult(true);
        }
    }
}

// Stand-in for Microsoft.Azure.Mobile.Analytics (Mobile Center Analytics, NuGet package not
// served here): Analytics.TrackEvent logs the event: it keeps it in Events, where a test can read
// it, and writes one line to the console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Azure.Mobile.Analytics
{
    public static class Analytics
    {
        private static readonly List<KeyValuePair<string, IDictionary<string, string>>> events = new List<KeyValuePair<string, IDictionary<string, string>>>();

        /// <summary>The events tracked so far, in order: name and properties (null when none).</summary>
        public static IReadOnlyList<KeyValuePair<string, IDictionary<string, string>>> Events
        {
            get
            {
                lock (events)
                {
                    return events.ToList();
                }
            }
        }

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            lock (events)
            {
                events.Add(new KeyValuePair<string, IDictionary<string, string>>(name, properties == null ? null : new Dictionary<string, string>(properties)));
            }
            var text = properties == null ? string.Empty : " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
            Console.WriteLine("[Analytics] " + name + text);
        }
    }
}

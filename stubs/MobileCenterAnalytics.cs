// Stand-in for Microsoft.Azure.Mobile.Analytics (Mobile Center Analytics, NuGet package not
// served here): Analytics.TrackEvent logs the event as one line on the console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Azure.Mobile.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            var text = properties == null ? string.Empty : " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
            Console.WriteLine("[Analytics] " + name + text);
        }
    }
}

/*
 * Forwards analytics events, with or without a string-to-string property map, straight to the
 * static Analytics API, adding no validation, batching or state of its own.
 */
using System.Collections.Generic;
using Microsoft.Azure.Mobile.Analytics;
using DalviDex.Shared.Services.Contracts;

namespace DalviDex.Cross.Services
{
    public class MetricsManagerService : IMetricsManagerService
    {
        #region Methods

        public void TrackEvent(string eventName)
        {
            Analytics.TrackEvent(eventName);
        }

        public void TrackEvent(string eventName, Dictionary<string, string> properties)
        {
            Analytics.TrackEvent(eventName, properties);
        }

        #endregion Methods
    }
}

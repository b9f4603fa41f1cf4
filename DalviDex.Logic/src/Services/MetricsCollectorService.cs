/*
 * Forwards analytics events to the metrics manager service obtained from the service locator. Each
 * event is named by its Metric enum member name and can carry string properties. Every tracking
 * call swallows exceptions, so telemetry failures never reach the caller.
 */
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Enumerations;
using DalviDex.Shared.Services.Contracts;
using CommonServiceLocator;
using System;
using System.Collections.Generic;

namespace DalviDex.Logic.Services
{
    public class MetricsCollectorService : IMetricsCollectorService
    {
        private IMetricsManagerService metricsManagerService;

        #region Public Methods

        public MetricsCollectorService() 
        {
            metricsManagerService = ServiceLocator.Current.GetInstance<IMetricsManagerService>();
        }

        public void TrackEvent(Metric eventId)
        {
            try
            {
                // Enum.GetName turns the value into its member name; a value with no defined
                // member yields null.
                metricsManagerService.TrackEvent(Enum.GetName(typeof(Metric), eventId));
            }
            catch { }
        }

        public void TrackEvent(Metric eventId, string key, string value)
        {
            try
            {
                var properties = new Dictionary<string, string>();
                // A null key makes Dictionary.Add throw, which the catch absorbs, so the event is
                // dropped without notice.
                properties.Add(key, value);

                metricsManagerService.TrackEvent(Enum.GetName(typeof(Metric), eventId), properties);
            }

            catch { }
        }

        public void TrackEvent(Metric eventId, Dictionary<string, string> properties)
        {
            try
            {
                metricsManagerService.TrackEvent(Enum.GetName(typeof(Metric), eventId), properties);
            }

            catch { }
        }

        #endregion
    }
}

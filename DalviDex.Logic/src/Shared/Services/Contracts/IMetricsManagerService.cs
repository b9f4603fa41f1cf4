using System.Collections.Generic;

namespace DalviDex.Shared.Services.Contracts
{
    /// <summary>
    /// Servicio que envía eventos de métricas
    /// </summary>
    public interface IMetricsManagerService
    {
        void TrackEvent(string eventName);

        void TrackEvent(string eventName, Dictionary<string, string> properties);
    }
}

using System.Threading.Tasks;

namespace DalviDex.Shared.Services.Contracts
{
    /// <summary>
    /// Servicio de Google Analytics
    /// </summary>
    public interface IGoogleAnalyticsService
    {
        Task TrackPage(string cid, string pageTitle, string eventId);

        Task TrackEvent(string cid, string category, string action);

        Task TrackException(string cid, string description, bool isFatal);
    }
}

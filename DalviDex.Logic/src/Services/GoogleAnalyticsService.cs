/*
 * Resolves an HTTP client service and a settings service through the service locator when
 * constructed. It reads the analytics root address and tracking id from settings into fields. The
 * tracking methods each take a client id plus page, event or exception details.
 */
using DalviDex.Shared.Services.Contracts;
using CommonServiceLocator;
using System.Threading.Tasks;

namespace DalviDex.Logic.Services
{
    public class GoogleAnalyticsService: IGoogleAnalyticsService
    {
        private IHttpClientService httpClientService;
        private ISettingsService settingsService;
        private string analyticsUrl;
        private string analyticsId;

        public GoogleAnalyticsService()
        {
            httpClientService = ServiceLocator.Current.GetInstance<IHttpClientService>();
            settingsService = ServiceLocator.Current.GetInstance<ISettingsService>();
            // Both settings are read once at construction, so later changes to them are not seen
            // by an existing instance.
            analyticsUrl = settingsService.GetSetting("GoogleAnalyticsRoot");
            analyticsId = settingsService.GetSetting("GoogleAnalyticsId");
        }

        public async Task TrackPage(string cid, string pageTitle, string eventId)
        {

        }
        public async Task TrackEvent(string cid, string category, string action)
        {

        }
        public async Task TrackException(string cid, string description, bool isFatal)
        {

        }
    }
}

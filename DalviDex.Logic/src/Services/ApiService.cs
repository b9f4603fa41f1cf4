/*
 * Wraps a set of REST endpoints in typed calls. Each public method reads an endpoint address from
 * settings and sends a GET, POST or PUT through the rest client. It then turns the reply into a
 * response object whose HttpResponse holds either the real reply or a status-only message built
 * here. Eleven list calls first check for a cached copy stored through fileService, using a short
 * or long freshness window read once at construction, and write successful replies back to it.
 * Login, profile update and registration hand the raw reply to securityService so it can store a
 * token. SaveKey runs a key exchange and keeps the resulting shared secret in settings storage.
 */
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Enumerations;
using DalviDex.Logic.Models;
using DalviDex.Logic.Models.Containers;
using DalviDex.Logic.Models.Responses;
using DalviDex.Shared.Services.Contracts;
using CommonServiceLocator;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace DalviDex.Logic.Services
{
    /// <summary>
    /// Fields are set only in the two constructors and never reassigned, so every method reads the
    /// same services and cache windows for the life of the instance.
    /// </summary>
    public class ApiService : IApiService
    {
        /// <summary>
        /// These collaborators come either from the service locator or from the injecting
        /// constructor. Nothing checks them for null, so a missing service fails only when a method
        /// first uses it, except settingsService, which both constructors use at once.
        /// </summary>
        IJsonService jsonService;
        IRestClientService restClientService;
        ISettingsService settingsService;
        ISecurityService securityService;
        ICryptographyService cryptographyService;
        IDiffieHellmanService diffieHellmanService;
        IFileService fileService;

        /// <summary>
        /// These are freshness windows passed to fileService.ExistRecentCache, in whatever unit it
        /// uses. The short one covers promotions, alliances, sweepstakes, redemptions, collectibles
        /// and the point catalog. The long one covers initial parameters, cities, segments and
        /// notification categories.
        /// </summary>
        int shortCacheTime;
        int longCacheTime;

        /// <summary>
        /// This constructor resolves every collaborator from ServiceLocator.Current, so the locator
        /// has to be configured before an instance is created this way.
        /// </summary>
        public ApiService()
        {
            jsonService = ServiceLocator.Current.GetInstance<IJsonService>();
            restClientService = ServiceLocator.Current.GetInstance<IRestClientService>();
            settingsService = ServiceLocator.Current.GetInstance<ISettingsService>();
            securityService = ServiceLocator.Current.GetInstance<ISecurityService>();
            cryptographyService = ServiceLocator.Current.GetInstance<ICryptographyService>();
            diffieHellmanService = ServiceLocator.Current.GetInstance<IDiffieHellmanService>();
            fileService = ServiceLocator.Current.GetInstance<IFileService>();

            // Convert.ToInt16 narrows the setting before it is stored in an int. A value such as
            // "30" gives 30, text that is not a whole number raises FormatException, and anything
            // above 32767 raises OverflowException, so a bad setting stops construction.
            shortCacheTime = Convert.ToInt16(settingsService.GetSetting("ShortCacheTime"));
            longCacheTime = Convert.ToInt16(settingsService.GetSetting("LongCacheTime"));
        }

        /// <summary>
        /// The injecting constructor stores each argument as given. It reads the cache windows
        /// through the settingsService argument, so a null one throws here, while other null
        /// services surface only when first used.
        /// </summary>
        public ApiService(IJsonService jsonService
                        , IRestClientService restClientService
                        , ISettingsService settingsService
                        , ISecurityService securityService
                        , ICryptographyService cryptographyService
                        , IDiffieHellmanService diffieHellmanService
                         , IFileService fileService)
        {
            this.jsonService = jsonService;
            this.restClientService = restClientService;
            this.settingsService = settingsService;
            this.securityService = securityService;
            this.cryptographyService = cryptographyService;
            this.diffieHellmanService = diffieHellmanService;
            this.fileService = fileService;

            // This parsing matches the parameterless constructor, so a new setting read at
            // construction has to be added to both.
            shortCacheTime = Convert.ToInt16(settingsService.GetSetting("ShortCacheTime"));
            longCacheTime = Convert.ToInt16(settingsService.GetSetting("LongCacheTime"));
        }

        /// <summary>
        /// Cached list calls share one shape. A recent enough cache file wins and is reported as
        /// 200 OK. Null content gives a default error with 400. An empty body gives a non-error
        /// result with 204. Otherwise the body is deserialized, its real response is attached, and
        /// the result of a success status is written to the cache file. Only that path writes the
        /// cache, so errors and empty bodies never replace a good cached copy.
        /// </summary>
        public async Task<GeneralPromotionsResponse> GetGeneralPromotions()
        {
            // The setting value is the full address, used as is with no placeholders.
            string url = settingsService.GetSetting("GeneralPromotionsEndpoint");
            HttpResponseMessage response = await restClientService.GetAsync(url);

            const string fileName = "GetGeneralPromotions";

            // The cache is checked before the reply is read, so when a fresh file exists the
            // network reply's body and status are not used at all.
            if (fileService.ExistRecentCache(fileName, shortCacheTime))
            {
                var responseCache = await GetCache<GeneralPromotionsResponse>(fileName);
                // Whatever HttpResponse came back from the file is replaced with a new status-only
                // message, so a cached result carries no headers or body from the original reply.
                responseCache.HttpResponse = GetCacheResponse();
                return responseCache;
            }

            if (response.Content == null)
                return new GeneralPromotionsResponse() { Result = GetDefaultError() , HttpResponse=GetBadRequestResponse()};

            var stringResult = await response.Content.ReadAsStringAsync();
            if (string.IsNullOrEmpty(stringResult))
                return new GeneralPromotionsResponse() { Result = new MessagesContainer() { HasErrors = false } , HttpResponse=GetNoContentResponse() };

            // The error-status path also reaches this deserialization, so a 4xx or 5xx body with
            // messages comes back to the caller with its real status.
            GeneralPromotionsResponse result = jsonService.Deserialize<GeneralPromotionsResponse>(stringResult);
            // The status is attached after deserialization because the JSON body does not carry
            // it. It is set before SaveAsync, so the object handed to the cache includes it.
            result.HttpResponse = response;

            if (response.IsSuccessStatusCode)
                await fileService.SaveAsync<GeneralPromotionsResponse>(fileName, result);

            return result;
        }

        /// <summary>
        /// This follows the same cached flow as GetGeneralPromotions. Its file name is distinct, so
        /// the general and personal promotion lists never overwrite each other's cache.
        /// </summary>
        public async Task<SegmentedEventsResponse> GetPersonalPromotions()
        {
            string url = settingsService.GetSetting("ClientPromotionsEndpoint");
            HttpResponseMessage response = await restClientService.GetAsync(url);

            const string fileName = "GetPersonalPromotions";

            // Personal promotions use the short window, the same as the general list.
            if (fileService.ExistRecentCache(fileName, shortCacheTime))
            {
                var responseCache = await GetCache<SegmentedEventsResponse>(fileName);
                responseCache.HttpResponse = GetCacheResponse();
                return responseCache;
            }

            if (response.Content == null)
                return new SegmentedEventsResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();
            if (string.IsNullOrEmpty(stringResult))
                return new SegmentedEventsResponse() { Result = new MessagesContainer() { HasErrors = false }, HttpResponse = GetNoContentResponse() };

            SegmentedEventsResponse result = jsonService.Deserialize<SegmentedEventsResponse>(stringResult);
            result.HttpResponse = response;

            if (response.IsSuccessStatusCode)
                await fileService.SaveAsync<SegmentedEventsResponse>(fileName, result);

            return result;
        }

        /// <summary>
        /// This is the cached flow again, with its own settings key and file name. Every cached
        /// method needs a unique file name, or two lists would load each other's data.
        /// </summary>
        public async Task<AlliancesResponse> GetAlliances()
        {
            string url = settingsService.GetSetting("AlliancesEndPoint");
            HttpResponseMessage response = await restClientService.GetAsync(url);

            const string fileName = "GetAlliances";

            if (fileService.ExistRecentCache(fileName, shortCacheTime))
            {
                var responseCache = await GetCache<AlliancesResponse>(fileName);
                responseCache.HttpResponse = GetCacheResponse();
                return responseCache;
            }

            if (response.Content == null)
                return new AlliancesResponse() { Result = GetDefaultError() , HttpResponse=GetBadRequestResponse()};

            var stringResult = await response.Content.ReadAsStringAsync();
            if (string.IsNullOrEmpty(stringResult))
                return new AlliancesResponse() { Result = new MessagesContainer() { HasErrors = false } , HttpResponse=GetNoContentResponse()  };

            AlliancesResponse result = jsonService.Deserialize<AlliancesResponse>(stringResult);
            result.HttpResponse = response;

            if (response.IsSuccessStatusCode)
                await fileService.SaveAsync<AlliancesResponse>(fileName, result);

            return result;
        }

        /// <summary>
        /// Sweepstakes follow the same short-window cache, keyed by their own file.
        /// </summary>
        public async Task<SweepstakesResponse> GetSweepstakes()
        {
            string url = settingsService.GetSetting("SweepstakesEndPoint");
            HttpResponseMessage response = await restClientService.GetAsync(url);

            const string fileName = "GetSweepstakes";

            if (fileService.ExistRecentCache(fileName, shortCacheTime))
            {
                var responseCache = await GetCache<SweepstakesResponse>(fileName);
                responseCache.HttpResponse = GetCacheResponse();
                return responseCache;
            }

            if (response.Content == null)
                return new SweepstakesResponse() { Result = GetDefaultError() , HttpResponse=GetBadRequestResponse()};

            var stringResult = await response.Content.ReadAsStringAsync();
            if (string.IsNullOrEmpty(stringResult))
                return new SweepstakesResponse() { Result = new MessagesContainer() { HasErrors = false } , HttpResponse=GetNoContentResponse()};

            SweepstakesResponse result = jsonService.Deserialize<SweepstakesResponse>(stringResult);
            result.HttpResponse = response;

            if (response.IsSuccessStatusCode)
                await fileService.SaveAsync<SweepstakesResponse>(fileName, result);

            return result;
        }

        /// <summary>
        /// Pending redemptions are cached with the short window. A redemption made elsewhere may
        /// therefore not appear until the file goes stale.
        /// </summary>
        public async Task<RedemptionsResponse> GetRedemptions()
        {
            string url = settingsService.GetSetting("PendingRedemptionsEndpoint");
            HttpResponseMessage response = await restClientService.GetAsync(url);

            const string fileName = "GetRedemptions";

            if (fileService.ExistRecentCache(fileName, shortCacheTime))
            {
                var responseCache = await GetCache<RedemptionsResponse>(fileName);
                responseCache.HttpResponse = GetCacheResponse();
                return responseCache;
            }

            if (response.Content == null)
                return new RedemptionsResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();
            if (string.IsNullOrEmpty(stringResult))
                return new RedemptionsResponse() { Result = new MessagesContainer() { HasErrors = false }, HttpResponse = GetNoContentResponse() };

            RedemptionsResponse result = jsonService.Deserialize<RedemptionsResponse>(stringResult);
            result.HttpResponse = response;

            if (response.IsSuccessStatusCode)
                await fileService.SaveAsync<RedemptionsResponse>(fileName, result);

            return result;
        }

        /// <summary>
        /// Collectibles use the short-window cached flow with their own file name.
        /// </summary>
        public async Task<CollectibleResponse> GetCollectibles()
        {
            string url = settingsService.GetSetting("CollectiblesEndpoint");
            HttpResponseMessage response = await restClientService.GetAsync(url);

            const string fileName = "GetCollectibles";

            if (fileService.ExistRecentCache(fileName, shortCacheTime))
            {
                var responseCache = await GetCache<CollectibleResponse>(fileName);
                responseCache.HttpResponse = GetCacheResponse();
                return responseCache;
            }

            if (response.Content == null)
                return new CollectibleResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();
            if (string.IsNullOrEmpty(stringResult))
                return new CollectibleResponse() { Result = new MessagesContainer() { HasErrors = false }, HttpResponse = GetNoContentResponse() };

            CollectibleResponse result = jsonService.Deserialize<CollectibleResponse>(stringResult);
            result.HttpResponse = response;

            if (response.IsSuccessStatusCode)
                await fileService.SaveAsync<CollectibleResponse>(fileName, result);

            return result;
        }

        /// <summary>
        /// The point catalog follows the same cached flow. The only difference is that the reply is
        /// held in a var rather than a typed local.
        /// </summary>
        public async Task<PointCatalogResponse> GetPointCatalog()
        {
            string url = settingsService.GetSetting("PointCatalogEndpoint");
            var response = await restClientService.GetAsync(url);

            const string fileName = "GetPointCatalog";

            if (fileService.ExistRecentCache(fileName, shortCacheTime))
            {
                var responseCache = await GetCache<PointCatalogResponse>(fileName);
                responseCache.HttpResponse = GetCacheResponse();
                return responseCache;
            }

            if (response.Content == null)
                return new PointCatalogResponse() { Result = GetDefaultError() , HttpResponse=GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();
            if (string.IsNullOrEmpty(stringResult))
                return new PointCatalogResponse() { Result = new MessagesContainer() { HasErrors = false } , HttpResponse=GetNoContentResponse() };

            PointCatalogResponse result = jsonService.Deserialize<PointCatalogResponse>(stringResult);
            result.HttpResponse = response;

            if (response.IsSuccessStatusCode)
                await fileService.SaveAsync<PointCatalogResponse>(fileName, result);

            return result;
        }

        /// <summary>
        /// This is the only cached call with an extra condition: the cache is used only while no
        /// file named "User" exists.
        /// </summary>
        public async Task<InitialParametersResponse> InitializeParameters()
        {
            string url = settingsService.GetSetting("InitializeEndPoint");
            HttpResponseMessage response = await restClientService.GetAsync(url);

            const string fileName = "InitializeParameters";

            // One check of the "User" file decides both the cache read and the cache write below,
            // so the two always agree within a call.
            bool isAnonymous = !await fileService.FileExists("User");

            // When the "User" file exists, the cache is skipped even if fresh, and the live reply
            // is always used.
            if (isAnonymous && fileService.ExistRecentCache(fileName, longCacheTime))
            {
                var responseCache = await GetCache<InitialParametersResponse>(fileName);
                responseCache.HttpResponse = GetCacheResponse();
                return responseCache;
            }

            if (response.Content == null)
                return new InitialParametersResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();
            if (string.IsNullOrEmpty(stringResult))
                return new InitialParametersResponse() { Result = new MessagesContainer() { HasErrors = false } , HttpResponse=GetNoContentResponse() };

            InitialParametersResponse result = jsonService.Deserialize<InitialParametersResponse>(stringResult);
            result.HttpResponse = response;

            // The same flag guards the write, so parameters fetched while the "User" file exists
            // never land in the shared cache file.
            if (isAnonymous && response.IsSuccessStatusCode)
                await fileService.SaveAsync<InitialParametersResponse>(fileName, result);

            return result;
        }

        /// <summary>
        /// Cities use the long window. With a long window of 60, a file written 59 units ago is
        /// still served and a network reply is ignored.
        /// </summary>
        public async Task<CitiesResponse> GetCities()
        {
            string url = settingsService.GetSetting("CitiesEndPoint");
            HttpResponseMessage response = await restClientService.GetAsync(url);

            const string fileName = "GetCities";

            if (fileService.ExistRecentCache(fileName, longCacheTime))
            {
                var responseCache = await GetCache<CitiesResponse>(fileName);
                responseCache.HttpResponse = GetCacheResponse();
                return responseCache;
            }

            if (response.Content == null)
                return new CitiesResponse() { Result = GetDefaultError() , HttpResponse=GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();
            if (string.IsNullOrEmpty(stringResult))
                return new CitiesResponse() { Result = new MessagesContainer() { HasErrors = false } , HttpResponse=GetNoContentResponse() };

            CitiesResponse result = jsonService.Deserialize<CitiesResponse>(stringResult);
            result.HttpResponse = response;

            if (response.IsSuccessStatusCode)
                await fileService.SaveAsync<CitiesResponse>(fileName, result);

            return result;
        }

        /// <summary>
        /// Segments follow the long-window cached flow with their own file name.
        /// </summary>
        public async Task<SegmentsResponse> GetSegments()
        {
            string url = settingsService.GetSetting("SegmentsEndPoint");
            HttpResponseMessage response = await restClientService.GetAsync(url);

            const string fileName = "GetSegments";

            if (fileService.ExistRecentCache(fileName, longCacheTime))
            {
                var responseCache = await GetCache<SegmentsResponse>(fileName);
                responseCache.HttpResponse = GetCacheResponse();
                return responseCache;
            }

            if (response.Content == null)
                return new SegmentsResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();
            if (string.IsNullOrEmpty(stringResult))
                return new SegmentsResponse() { Result = new MessagesContainer() { HasErrors = false }, HttpResponse = GetNoContentResponse() };

            SegmentsResponse result = jsonService.Deserialize<SegmentsResponse>(stringResult);
            result.HttpResponse = response;

            if (response.IsSuccessStatusCode)
                await fileService.SaveAsync<SegmentsResponse>(fileName, result);

            return result;
        }

        /// <summary>
        /// Notification categories are cached with the long window, while the notifications
        /// themselves are fetched live every time.
        /// </summary>
        public async Task<NotificationCategoryResponse> GetNotificationsCategories()
        {
            string url = settingsService.GetSetting("NotificationCategoriesEndPoint");
            var response = await restClientService.GetAsync(url);

            const string fileName = "GetNotificationsCategories";

            if (fileService.ExistRecentCache(fileName, longCacheTime))
            {
                var responseCache = await GetCache<NotificationCategoryResponse>(fileName);
                responseCache.HttpResponse = GetCacheResponse();
                return responseCache;
            }

            if (response.Content == null)
                return new NotificationCategoryResponse() { Result = GetDefaultError() , HttpResponse=GetBadRequestResponse()};

            var stringResult = await response.Content.ReadAsStringAsync();
            if (string.IsNullOrEmpty(stringResult))
                return new NotificationCategoryResponse() { Result = new MessagesContainer() { HasErrors = false } , HttpResponse=GetNoContentResponse()  };

            NotificationCategoryResponse result = jsonService.Deserialize<NotificationCategoryResponse>(stringResult);
            result.HttpResponse = response;

            if (response.IsSuccessStatusCode)
                await fileService.SaveAsync<NotificationCategoryResponse>(fileName, result);

            return result;
        }

        /// <summary>
        /// Detail calls put the id into placeholder {0} of the endpoint setting through
        /// string.Format. A null id formats as an empty string.
        /// </summary>
        public async Task<SegmentedEventResponse> GetPersonalPromotionDetail(string id)
        {
            string url = string.Format(settingsService.GetSetting("PersonalPromDetailEndpoint"), id);
            var response = await restClientService.GetAsync(url);

            if (response.Content == null)
                return new SegmentedEventResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();
            // This method has no empty-body check, so an empty body goes straight to Deserialize,
            // and the outcome depends on the json service.
            SegmentedEventResponse result = jsonService.Deserialize<SegmentedEventResponse>(stringResult);
            result.HttpResponse = response;
            return result;
        }

        /// <summary>
        /// Notifications are never cached, so each call hits the network, and a 204-style result
        /// comes back when the body is empty.
        /// </summary>
        public async Task<NotificationsResponse> GetNotifications()
        {
            string url = settingsService.GetSetting("NotificationsEndPoint");
            var response = await restClientService.GetAsync(url);

            if (response.Content == null)
                return new NotificationsResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();

            if (string.IsNullOrEmpty(stringResult))
                return new NotificationsResponse() { Result = new MessagesContainer() { HasErrors = false } , HttpResponse=GetNoContentResponse()};

            NotificationsResponse result = jsonService.Deserialize<NotificationsResponse>(stringResult);
            result.HttpResponse = response;
            return result;
        }

        /// <summary>
        /// The search parameters are sent as a POST body. Nothing is cached, so each distinct
        /// search is a fresh request.
        /// </summary>
        public async Task<StoresResponse> GetStores(SearchParameters searchParameters)
        {
            string url = settingsService.GetSetting("StoresEndpoint");
            var response = await restClientService.PostAsync<SearchParameters>(url, searchParameters);

            if (response.Content == null)
                return new StoresResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();

            if (string.IsNullOrEmpty(stringResult))
                return new StoresResponse() { Result = new MessagesContainer() { HasErrors = false } , HttpResponse=GetNoContentResponse()};

            StoresResponse result = jsonService.Deserialize<StoresResponse>(stringResult);
            result.HttpResponse = response;
            return result;
        }

        /// <summary>
        /// The product catalog for one id is fetched live. The id fills {0} of the endpoint
        /// setting.
        /// </summary>
        public async Task<ProductResponse> GetProductCatalog(string id)
        {
            string url = string.Format(settingsService.GetSetting("ProductCatalogEndpoint"), id);
            var response = await restClientService.GetAsync(url);

            if (response.Content == null)
                return new ProductResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();

            if (string.IsNullOrEmpty(stringResult))
                return new ProductResponse() { Result = new MessagesContainer() { HasErrors = false } , HttpResponse=GetNoContentResponse()};

            ProductResponse result = jsonService.Deserialize<ProductResponse>(stringResult);
            result.HttpResponse = response;
            return result;
        }

        /// <summary>
        /// Alliance detail is not cached, unlike the alliance list.
        /// </summary>
        public async Task<AllianceDetailResponse> GetAllianceDetail(string id)
        {
            string url = string.Format(settingsService.GetSetting("AllianceDetailEndPoint"), id);
            var response = await restClientService.GetAsync(url);

            if (response.Content == null)
                return new AllianceDetailResponse() { Result = GetDefaultError() , HttpResponse=GetBadRequestResponse()};

            var stringResult = await response.Content.ReadAsStringAsync();

            if (string.IsNullOrEmpty(stringResult))
                return new AllianceDetailResponse() { Result = new MessagesContainer() { HasErrors = false } , HttpResponse=GetNoContentResponse()};

            AllianceDetailResponse result = jsonService.Deserialize<AllianceDetailResponse>(stringResult);
            result.HttpResponse = response;
            return result;
        }

        /// <summary>
        /// Sweepstake detail is fetched live for the given id.
        /// </summary>
        public async Task<SweepstakeDetailResponse> GetSweepstakeDetail(string id)
        {
            string url = string.Format(settingsService.GetSetting("SweepstakeDetailEndPoint"), id);
            var response = await restClientService.GetAsync(url);

            if (response.Content == null)
                return new SweepstakeDetailResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();

            if (string.IsNullOrEmpty(stringResult))
                return new SweepstakeDetailResponse() { Result = new MessagesContainer() { HasErrors = false } , HttpResponse=GetNoContentResponse()};

            SweepstakeDetailResponse result = jsonService.Deserialize<SweepstakeDetailResponse>(stringResult);
            result.HttpResponse = response;
            return result;
        }

        /// <summary>
        /// Coupons are fetched on every call with no cache, following the null-content and
        /// empty-body handling of the other live calls.
        /// </summary>
        public async Task<CouponResponse> GetCoupons()
        {
            string url = settingsService.GetSetting("CouponsEndPoint");
            var response = await restClientService.GetAsync(url);

            if (response.Content == null)
                return new CouponResponse() { Result = GetDefaultError() , HttpResponse=GetBadRequestResponse()};

            var stringResult = await response.Content.ReadAsStringAsync();

            if (string.IsNullOrEmpty(stringResult))
                return new CouponResponse() { Result = new MessagesContainer() { HasErrors = false } , HttpResponse=GetNoContentResponse()};

            CouponResponse result = jsonService.Deserialize<CouponResponse>(stringResult);
            result.HttpResponse = response;
            return result;
        }

        /// <summary>
        /// Promotion detail is built the same way as the other detail calls, with the id in {0}.
        /// </summary>
        public async Task<PromotionDetailResponse> GetPromotionDetail(string id)
        {
            string url = string.Format(settingsService.GetSetting("PromotionDetailEndpoint"), id);
            var response = await restClientService.GetAsync(url);

            if (response.Content == null)
                return new PromotionDetailResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();

            if (string.IsNullOrEmpty(stringResult))
                return new PromotionDetailResponse() { Result = new MessagesContainer() { HasErrors = false } , HttpResponse=GetNoContentResponse()};

            PromotionDetailResponse result = jsonService.Deserialize<PromotionDetailResponse>(stringResult);
            result.HttpResponse = response;
            return result;
        }

        /// <summary>
        /// Client points are fetched live each time, so the balance always reflects the latest
        /// reply.
        /// </summary>
        public async Task<ClientPointResponse> GetClientPoints()
        {
            string url = settingsService.GetSetting("ClientPointsEndpoint");
            var response = await restClientService.GetAsync(url);

            if (response.Content == null)
                return new ClientPointResponse() { Result = GetDefaultError() , HttpResponse=GetBadRequestResponse()};

            var stringResult = await response.Content.ReadAsStringAsync();

            if (string.IsNullOrEmpty(stringResult))
                return new ClientPointResponse() { Result = new MessagesContainer() { HasErrors = false } ,HttpResponse=GetNoContentResponse() };

            ClientPointResponse result = jsonService.Deserialize<ClientPointResponse>(stringResult);
            result.HttpResponse = response;
            return result;
        }

        /// <summary>
        /// The endpoint setting needs two placeholders: {0} gets the year and {1} the month. Given
        /// "2" and "3", a setting "x/{0}/{1}" becomes "x/2/3"; both values are passed as given,
        /// with no padding.
        /// </summary>
        public async Task<PointTransactionResponse> GetPointTransactions(string year, string month)
        {
            string url = string.Format(settingsService.GetSetting("PointTransactionsEndpoint"), year, month);
            var response = await restClientService.GetAsync(url);

            if (response.Content == null)
                return new PointTransactionResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();

            if (string.IsNullOrEmpty(stringResult))
                return new PointTransactionResponse() { Result = new MessagesContainer() { HasErrors = false } , HttpResponse=GetNoContentResponse()};

            PointTransactionResponse result = jsonService.Deserialize<PointTransactionResponse>(stringResult);
            result.HttpResponse = response;

            return result;
        }

        /// <summary>
        /// The key exchange makes a new salt on each call, derives a client private key from the
        /// OuterStrength setting, and posts the matching public key. It then combines the server's
        /// public key with the client private key and stores the result.
        /// </summary>
        public async Task SaveKey()
        {
            // The iteration count goes to the key derivation. Changing it changes every derived
            // key.
            const int iterationCount = 1000;

            // The salt string is turned into bytes by the same cryptography service that later
            // decodes the keys, so both conversions use one encoding.
            string salt = cryptographyService.CreateSalt(16);
            byte[] saltBytes = cryptographyService.GetBytes(salt);

            // The derived key is returned as a string and converted back to bytes before both
            // Diffie-Hellman steps, so the two steps see the same private bytes.
            string clientPrivateKey = cryptographyService.CreateDerivedKey(settingsService.GetSetting("OuterStrength"), saltBytes, 32, iterationCount);

            // BitConverter.ToString writes the public key as dash-separated hex. The bytes 0A FF
            // become "0A-FF", and the server receives that string.
            var clientPublic = BitConverter.ToString(diffieHellmanService.GetPublicKey(cryptographyService.GetBytes(clientPrivateKey)));

            string url = settingsService.GetSetting("SaveKeyEndPoint");
            ServerSecret secret = new ServerSecret() { PublicKey = clientPublic };

            // Only the public key leaves the client. The private key stays local to this call.
            var response = await restClientService.PostAsync<ServerSecret>(url, secret);

            // Any non-success status throws an exception carrying the reason phrase, so no shared
            // key is stored and callers must handle the exception.
            if (response.IsSuccessStatusCode)
            {
                // The server's JSON reply is expected in the same ServerSecret shape, with its own
                // public key in PublicKey.
                var json = response.Content.ReadAsStringAsync().Result;
                var result = jsonService.Deserialize<ServerSecret>(json);
                // The server key goes through GetBytes just like the client strings, so the
                // server's encoding has to match what GetBytes expects.
                var serverPublic = cryptographyService.GetBytes(result.PublicKey);
                var clientPrivate = cryptographyService.GetBytes(clientPrivateKey);

                // The shared secret comes from the client private bytes and the server public
                // bytes. The order of these arguments must match what GetSharedSecret expects.
                var sharedKey = diffieHellmanService.GetSharedSecret(clientPrivate, serverPublic);

                // A successful call replaces any earlier shared key, stored as dash-separated hex
                // under "SharedKey".
                settingsService.AddOrUpdateStorageValue("SharedKey", BitConverter.ToString(sharedKey));
            }
            else
                throw new Exception(response.ReasonPhrase);
        }

        /// <summary>
        /// Only the null-content case gets a synthesized status. Otherwise callers get what the
        /// body deserializes to, with no reply status attached.
        /// </summary>
        public async Task<ResponseBase> ResetPassword(string email)
        {
            string url = string.Format(settingsService.GetSetting("RecoverPasswordEndpoint"), Uri.EscapeDataString(email));
            var response = await restClientService.GetAsync(url);

            if (response.Content == null)
                return new ResponseBase() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();
            return jsonService.Deserialize<ResponseBase>(stringResult);
        }

        /// <summary>
        /// The credentials are posted as the body. The reply is deserialized for every status.
        /// </summary>
        public async Task<LoginResponse> Login(UserCredentials user)
        {
            string url = settingsService.GetSetting("GetLoginEndpoint");
            var response = await restClientService.PostAsync(url, user);

            if (response.Content == null)
                return new LoginResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();
            var result = jsonService.Deserialize<LoginResponse>(stringResult);

            // The token is stored only when the status is a success and the user does not need to
            // see terms. Otherwise the token is not stored here.
            if (response.IsSuccessStatusCode && !result.User.ShowTerms)
                await securityService.SaveToken(response);

            // The real reply is attached after the token step, so the caller sees the same status
            // that decided whether the token was saved.
            result.HttpResponse = response;
            return result;
        }

        /// <summary>
        /// The profile is posted to the endpoint named by UpdateProfileTempEndPoint.
        /// </summary>
        public async Task<UpdateProfileResponse> UpdateProfile(User user)
        {
            string url = settingsService.GetSetting("UpdateProfileTempEndPoint");
            var response = await restClientService.PostAsync<User>(url, user);

            if (response.Content == null)
                return new UpdateProfileResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();
            var result = jsonService.Deserialize<UpdateProfileResponse>(stringResult);
            result.HttpResponse = response;
            // The reply is handed to securityService whatever its status. How a failed reply is
            // treated depends on SaveToken.
            await securityService.SaveToken(response);

            return result;
        }

        /// <summary>
        /// This public wrapper passes the reply to securityService. Because it is async void,
        /// callers cannot await it or catch its exceptions.
        /// </summary>
        public async void SaveToken(HttpResponseMessage HttpResponseToken)
        {
            await securityService.SaveToken(HttpResponseToken);
        }

        /// <summary>
        /// Registration posts the user, attaches the real reply, and then passes it to
        /// securityService whatever the status, in the same order as UpdateProfile.
        /// </summary>
        public async Task<ClientResponse> RegisterUser(User request)
        {
            string url = settingsService.GetSetting("RegisteClientEndPoint");
            var response = await restClientService.PostAsync<User>(url, request);

            if (response.Content == null)
                return new ClientResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();
            var result = jsonService.Deserialize<ClientResponse>(stringResult);
            result.HttpResponse = response;
            await securityService.SaveToken(response);

            return result;
        }

        /// <summary>
        /// The terms acceptance is a PUT with an empty string as its body.
        /// </summary>
        public async Task<ResponseBase> AcceptTerms()
        {
            string url = settingsService.GetSetting("AcceptTermsEndPoint");
            var response = await restClientService.PutAsync(url, string.Empty);

            if (response.Content == null)
                return new LoginResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();
            // The body is read directly as a MessagesContainer rather than a wrapped response, and
            // the real reply is attached next to it.
            return new ResponseBase()
            {
                HttpResponse=response,
                Result = jsonService.Deserialize<MessagesContainer>(stringResult)
            };
        }

        /// <summary>
        /// The collectible cards for an id are fetched with no empty-body check, so an empty reply
        /// goes straight to the deserializer.
        /// </summary>
        public async Task<CollectibleCardsResponse> GetCollectibleCards(string id)
        {
            string url = string.Format(settingsService.GetSetting("CollectibleCardsEndpoint"), id);
            var response = await restClientService.GetAsync(url);

            if (response.Content == null)
                return new CollectibleCardsResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();
            var result = jsonService.Deserialize<CollectibleCardsResponse>(stringResult);
            result.HttpResponse = response;
            return result;
        }

        /// <summary>
        /// Collectible detail follows the same live pattern as the cards call, with the id in {0}.
        /// </summary>
        public async Task<CollectibleDetailResponse> GetCollectibleDetail(string id)
        {
            string url = string.Format(settingsService.GetSetting("CollectibleDetailEndpoint"), id);
            var response = await restClientService.GetAsync(url);

            if (response.Content == null)
                return new CollectibleDetailResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();
            var result = jsonService.Deserialize<CollectibleDetailResponse>(stringResult);
            result.HttpResponse = response;
            return result;
        }

        /// <summary>
        /// The city id appears twice: appended to the address and sent as the PUT body.
        /// </summary>
        public async Task<ResponseBase> SaveCity(int cityId)
        {
            // The id is joined to the address by plain concatenation, not by a format string. A
            // setting ending in "city/" with id 42 gives "city/42".
            var url = settingsService.GetSetting("SaveClientCityEndPoint") + cityId.ToString();

            var response = await restClientService.PutAsync<int>(url, cityId);

            if (response.Content == null)
                return new ResponseBase() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();
            // As with ResetPassword, the result carries only what the body holds, with no reply
            // status attached.
            return jsonService.Deserialize<ResponseBase>(stringResult);
        }

        /// <summary>
        /// The content type picks which redemption endpoint to call, and the id fills {0} of it.
        /// </summary>
        public async Task<RedemptionResponse> GetRedemption(string id, ContentType type)
        {
            string url = null;

            // Only Alliance and Raffle set an address. For any other value, url is still null when
            // it reaches GetAsync.
            switch (type)
            {
                case ContentType.Alliance:
                    url = string.Format(settingsService.GetSetting("AllianceRedemptionEndPoint"), id);
                    break;
                case ContentType.Raffle:
                    url = string.Format(settingsService.GetSetting("SweeptakesRedemptionEndPoint"), id);
                    break;
            }

            var response = await restClientService.GetAsync(url);

            if (response.Content == null)
                return new RedemptionResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();

            if (string.IsNullOrEmpty(stringResult))
                return new RedemptionResponse() { Result = new MessagesContainer() { HasErrors = false } ,HttpResponse=GetNoContentResponse() };

            RedemptionResponse result = jsonService.Deserialize<RedemptionResponse>(stringResult);
            result.HttpResponse = response;
            return result;
        }

        /// <summary>
        /// Collectible product detail is fetched live, with the usual null-content and empty-body
        /// results.
        /// </summary>
        public async Task<CollectibleProductDetailResponse> GetCollectibleProductDetail(string id)
        {
            string url = string.Format(settingsService.GetSetting("CollectibleProductDetailEndPoint"), id);
            var response = await restClientService.GetAsync(url);

            if (response.Content == null)
                return new CollectibleProductDetailResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();

            if (string.IsNullOrEmpty(stringResult))
                return new CollectibleProductDetailResponse() { Result = new MessagesContainer() { HasErrors = false } ,HttpResponse=GetNoContentResponse() };

            CollectibleProductDetailResponse result = jsonService.Deserialize<CollectibleProductDetailResponse>(stringResult);
            result.HttpResponse = response;
            return result;
        }

        /// <summary>
        /// The redemption request is posted as the body. An empty reply comes back as a non-error
        /// result with 204.
        /// </summary>
        public async Task<RedemptionResponse> RedeemAlliance(AllianceRedemption request)
        {
            string url = settingsService.GetSetting("RedeemAllianceEndPoint");
            var response = await restClientService.PostAsync(url, request);

            if (response.Content == null)
                return new RedemptionResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();

            if (string.IsNullOrEmpty(stringResult))
                return new RedemptionResponse() { Result = new MessagesContainer() { HasErrors = false } , HttpResponse=GetNoContentResponse()};

            RedemptionResponse result = jsonService.Deserialize<RedemptionResponse>(stringResult);
            result.HttpResponse = response;
            return result;
        }

        /// <summary>
        /// Sweepstakes redemption mirrors RedeemAlliance, with its own endpoint and request type,
        /// and returns the same response type.
        /// </summary>
        public async Task<RedemptionResponse> RedeemSweepstakes(SweepstakesRedemption request)
        {
            string url = settingsService.GetSetting("RedeemSweepstakesEndPoint");
            var response = await restClientService.PostAsync(url, request);

            if (response.Content == null)
                return new RedemptionResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();

            if (string.IsNullOrEmpty(stringResult))
                return new RedemptionResponse() { Result = new MessagesContainer() { HasErrors = false }, HttpResponse = GetNoContentResponse() };

            RedemptionResponse result = jsonService.Deserialize<RedemptionResponse>(stringResult);
            result.HttpResponse = response;
            return result;
        }

        /// <summary>
        /// This stores search posts a different parameter type from GetStores but returns the same
        /// StoresResponse shape.
        /// </summary>
        public async Task<StoresResponse> SearchStores(ParametersSearchStores searchParameters)
        {
            string url = settingsService.GetSetting("SearchStoresEndpoint");
            var response = await restClientService.PostAsync<ParametersSearchStores>(url, searchParameters);

            if (response.Content == null)
                return new StoresResponse() { Result = GetDefaultError() , HttpResponse=GetBadRequestResponse()};

            var stringResult = await response.Content.ReadAsStringAsync();

            if (string.IsNullOrEmpty(stringResult))
                return new StoresResponse() { Result = new MessagesContainer() { HasErrors = false } , HttpResponse=GetNoContentResponse()  };

            StoresResponse result = jsonService.Deserialize<StoresResponse>(stringResult);
            result.HttpResponse = response;
            return result;
        }

        /// <summary>
        /// The flag is sent twice: as text in {0} and as the PUT body.
        /// </summary>
        public async Task<ResponseBase> SaveFlagNotification(bool flag)
        {
            // bool.ToString gives "True" or "False" with a capital letter, and that exact text
            // goes into the address.
            string url = string.Format(settingsService.GetSetting("NotificationsFlagEndPoint"), flag.ToString());
            var response = await restClientService.PutAsync(url, flag);

            if (response.Content == null)
                return new ResponseBase() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();
            return jsonService.Deserialize<ResponseBase>(stringResult);
        }

        /// <summary>
        /// The redemption is posted. The caller receives what the body deserializes to, or the
        /// default error if there is no content.
        /// </summary>
        public async Task<ResponseBase> SendEmailRedemption(Redemption redemption)
        {
            string url = settingsService.GetSetting("SendEmailRedemptionEndPoint");
            var response = await restClientService.PostAsync<Redemption>(url, redemption);

            if (response.Content == null)
                return new ResponseBase() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();
            return jsonService.Deserialize<ResponseBase>(stringResult);
        }

        /// <summary>
        /// Recommended products are not cached and are fetched on every call.
        /// </summary>
        public async Task<RecommendedProductsResponse> GetRecommendedProducts()
        {
            string url = settingsService.GetSetting("RecommendedProductsEndPoint");
            HttpResponseMessage response = await restClientService.GetAsync(url);

            if (response.Content == null)
                return new RecommendedProductsResponse() { Result = GetDefaultError(), HttpResponse = GetBadRequestResponse() };

            var stringResult = await response.Content.ReadAsStringAsync();

            if (string.IsNullOrEmpty(stringResult))
                return new RecommendedProductsResponse() { Result = new MessagesContainer() { HasErrors = false }, HttpResponse = GetNoContentResponse() };

            RecommendedProductsResponse result = jsonService.Deserialize<RecommendedProductsResponse>(stringResult);
            result.HttpResponse = response;
            return result;
        }

        /// <summary>
        /// These messages carry a status code only and no content. Callers that read the body of a
        /// synthesized reply get nothing back.
        /// </summary>
        HttpResponseMessage GetNoContentResponse() => new HttpResponseMessage() { StatusCode = HttpStatusCode.NoContent };
        /// <summary>
        /// A status of 200 marks a cache hit, which is indistinguishable by status from a live
        /// success.
        /// </summary>
        HttpResponseMessage GetCacheResponse() => new HttpResponseMessage() { StatusCode = HttpStatusCode.OK };
        /// <summary>
        /// A status of 400 marks a reply that had no content object, even if the server's own
        /// status was different.
        /// </summary>
        HttpResponseMessage GetBadRequestResponse() => new HttpResponseMessage() { StatusCode = HttpStatusCode.BadRequest };

        /// <summary>
        /// Each call builds a new container with one error message, so returned errors never share
        /// a list.
        /// </summary>
        MessagesContainer GetDefaultError() => new MessagesContainer()
        {
            HasErrors = true,
            Messages = new System.Collections.Generic.List<Message>
            {
                new Message
                {
                    // The description is looked up from resources under the same key used as the
                    // code, so the code and the text stay paired.
                    IsError = true,
                    Code = "UnexpectedErrorMessage",
                    Description = settingsService.GetResource("UnexpectedErrorMessage")
                }
            }
        };

        /// <summary>
        /// Loads the object stored under a cache file name through fileService. It does no
        /// freshness check, so callers check ExistRecentCache first as the cached methods do.
        /// </summary>
        public async Task<T> GetCache<T>(string fileName)
        {
            return await fileService.LoadAsync<T>(fileName);
        }
    }
}

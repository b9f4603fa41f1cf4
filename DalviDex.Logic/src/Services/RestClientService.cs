/*
 * Sends authenticated HTTP GET, POST, PUT and DELETE requests to the configured API through the
 * HTTP client service. The constructor resolves its collaborators from the service locator and
 * reads the API root, decrypted API key, site id and device id once, so an existing instance does
 * not see later setting changes. Each verb joins the API root and endpoint, checks network
 * availability, asks the security service for a bearer token, and attaches the same four headers
 * before delegating. Failures come back to the caller as HttpResponseMessage status codes rather
 * than exceptions.
 */
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Models;
using DalviDex.Logic.Models.Responses;
using DalviDex.Shared.Services.Contracts;
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace DalviDex.Logic.Services
{
    public class RestClientService : IRestClientService
    {
        private ISecurityService securityService;
        private ISettingsService settingsService;
        private INetworkService networkService;
        private IHttpClientService httpClientService;
        private ICryptographyService cryptographyService;
        private IPhoneService phoneService;
        private IFileService fileService;
        private string apiRoot;
        private string apiKey;
        private string siteId;
        private string deviceId;

        #region Public Methods

        public RestClientService() 
        {
            securityService = ServiceLocator.Current.GetInstance<ISecurityService>();
            settingsService = ServiceLocator.Current.GetInstance<ISettingsService>();
            networkService = ServiceLocator.Current.GetInstance<INetworkService>();
            httpClientService = ServiceLocator.Current.GetInstance<IHttpClientService>();
            cryptographyService = ServiceLocator.Current.GetInstance<ICryptographyService>();
            phoneService = ServiceLocator.Current.GetInstance<IPhoneService>();
            fileService = ServiceLocator.Current.GetInstance<IFileService>();

            apiRoot = settingsService.GetSetting("ApiRoot");
            // The stored ApiKey setting goes through the cryptography service's Decrypt together
            // with the InnerStrength setting before it is used as the subscription key header
            // value.
            apiKey = cryptographyService.Decrypt(settingsService.GetSetting("ApiKey"), settingsService.GetSetting("InnerStrength"));
            siteId = settingsService.GetSetting("SiteId");
            deviceId = phoneService.DeviceId;                
        }
        public async Task<HttpResponseMessage> GetAsync(string endpoint)
        {
            // Plain concatenation adds no separator, so an ApiRoot ending in "/api/" plus endpoint
            // "items/5" yields ".../api/items/5", while an ApiRoot ending in "/api" would yield
            // ".../apiitems/5".
            string url = string.Concat(apiRoot, endpoint);

            try
            {
                if (networkService.IsNetworkAvailable)
                {
                    // GetToken returns the cached token or acquires a new one; a null Token means
                    // acquisition did not succeed.
                    var tokenResponse = await securityService.GetToken();
                    var token = tokenResponse.Token;

                    // The token call's own response is passed back, so the caller sees the token
                    // endpoint's status, or the 408 or 400 built by the security service, instead
                    // of a response from this endpoint.
                    if (token == null)
                        return tokenResponse.HttpResponse;

                    var headers = new Dictionary<string, string>();
                    // The Authorization value is "Bearer " followed by the access token; the other
                    // three headers identify site, device and subscription on every call.
                    headers.Add("Authorization", string.Format("Bearer {0}", token.AccessToken));
                    headers.Add("siteId", siteId);
                    headers.Add("deviceId", deviceId);
                    headers.Add("Ocp-Apim-Subscription-Key", apiKey);

                    return await httpClientService.GetAsync(url, headers);
                }
                // With no network, a locally built 408 RequestTimeout is returned and no request
                // is made, so callers cannot tell it from a server timeout by status alone.
                return new HttpResponseMessage { StatusCode = HttpStatusCode.RequestTimeout };
            }
            catch
            {
                // Any exception from token retrieval or the HTTP call is collapsed into a locally
                // built 400 BadRequest, and the exception itself is discarded.
                return new HttpResponseMessage { StatusCode = HttpStatusCode.BadRequest };
            }
        }
        /// <summary>
        /// Same flow as GetAsync; the parameter is passed unchanged to the HTTP client service's
        /// PostAsync.
        /// </summary>
        public async Task<HttpResponseMessage> PostAsync<T>(string endpoint, T parameter)
        {
            string url = string.Concat(apiRoot, endpoint);

            try
            {
                if (networkService.IsNetworkAvailable)
                {
                    var tokenResponse = await securityService.GetToken();
                    var token = tokenResponse.Token;

                    if (token == null)
                        return tokenResponse.HttpResponse;

                    var headers = new Dictionary<string, string>();
                    headers.Add("Authorization", string.Format("Bearer {0}", token.AccessToken));
                    headers.Add("siteId", siteId);
                    headers.Add("deviceId", deviceId);
                    headers.Add("Ocp-Apim-Subscription-Key", apiKey);

                    return await httpClientService.PostAsync<T>(url, parameter, headers);
                }
                return new HttpResponseMessage { StatusCode = HttpStatusCode.RequestTimeout };
            }
            catch
            {
                return new HttpResponseMessage { StatusCode = HttpStatusCode.BadRequest };
            }
        }
        /// <summary>
        /// Same flow as PostAsync, delegating to the HTTP client service's PutAsync with the
        /// parameter.
        /// </summary>
        public async Task<HttpResponseMessage> PutAsync<T>(string endpoint, T parameter)
        {
            string url = string.Concat(apiRoot, endpoint);

            try
            {
                if (networkService.IsNetworkAvailable)
                {
                    var tokenResponse = await securityService.GetToken();
                    var token = tokenResponse.Token;

                    if (token == null)
                        return tokenResponse.HttpResponse;

                    var headers = new Dictionary<string, string>();
                    headers.Add("Authorization", string.Format("Bearer {0}", token.AccessToken));
                    headers.Add("siteId", siteId);
                    headers.Add("deviceId", deviceId);
                    headers.Add("Ocp-Apim-Subscription-Key", apiKey);

                    return await httpClientService.PutAsync<T>(url, parameter, headers);
                }
                return new HttpResponseMessage { StatusCode = HttpStatusCode.RequestTimeout };
            }
            catch
            {
                return new HttpResponseMessage { StatusCode = HttpStatusCode.BadRequest };
            }
        }
        /// <summary>
        /// Same flow as GetAsync, delegating to the HTTP client service's DeleteAsync with only the
        /// URL and headers.
        /// </summary>
        public async Task<HttpResponseMessage> DeleteAsync<T>(string endpoint)
        {
            string url = string.Concat(apiRoot, endpoint);

            try
            {
                if (networkService.IsNetworkAvailable)
                {
                    var tokenResponse = await securityService.GetToken();
                    var token = tokenResponse.Token;

                    if (token == null)
                        return tokenResponse.HttpResponse;

                    var headers = new Dictionary<string, string>();
                    headers.Add("Authorization", string.Format("Bearer {0}", token.AccessToken));
                    headers.Add("siteId", siteId);
                    headers.Add("deviceId", deviceId);
                    headers.Add("Ocp-Apim-Subscription-Key", apiKey);

                    return await httpClientService.DeleteAsync(url, headers);
                }
                return new HttpResponseMessage { StatusCode = HttpStatusCode.RequestTimeout };
            }
            catch
            {
                return new HttpResponseMessage { StatusCode = HttpStatusCode.BadRequest };
            }
        }

        #endregion
    }
}

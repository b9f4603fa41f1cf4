/*
 * Obtains, caches and renews API access tokens. GetToken reuses the token saved in the Token file
 * while the stored ExpirationTime is still in the future. Otherwise, when the network is up, it
 * refreshes an existing token, through a user or an anonymous refresh endpoint depending on
 * whether a User file exists, or requests a fresh anonymous token. SaveToken parses a successful
 * response, stores the computed expiry and writes the Token file; both must be in place for a
 * later call to skip the network.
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
    public class SecurityService : ISecurityService
    {
        private ISettingsService settingsService;
        private INetworkService networkService;
        private IFileService fileService;
        private IHttpClientService httpClientService;
        private IJsonService jsonService;
        private ICryptographyService cryptographyService;
        private IPhoneService phoneService;
        private string apiRoot;
        private string apiKey;
        private string siteId;
        private string deviceId;

        #region Public Methods

        public SecurityService()
        {
            settingsService = ServiceLocator.Current.GetInstance<ISettingsService>();
            networkService = ServiceLocator.Current.GetInstance<INetworkService>();
            fileService = ServiceLocator.Current.GetInstance<IFileService>();
            httpClientService = ServiceLocator.Current.GetInstance<IHttpClientService>();
            jsonService = ServiceLocator.Current.GetInstance<IJsonService>();
            cryptographyService = ServiceLocator.Current.GetInstance<ICryptographyService>();
            phoneService = ServiceLocator.Current.GetInstance<IPhoneService>();

            apiRoot = settingsService.GetSetting("ApiRoot");
            apiKey = cryptographyService.Decrypt(settingsService.GetSetting("ApiKey"), settingsService.GetSetting("InnerStrength"));
            siteId = settingsService.GetSetting("SiteId");
            deviceId = phoneService.DeviceId;
        }
        public async Task<TokenResponse> GetToken()
        {
            try
            {
                // default(DateTime) is passed as the second argument; a value of default(DateTime)
                // compares earlier than now, which forces a new token.
                var expirationTime = settingsService.GetStorageValue("ExpirationTime", default(DateTime));
                var userIdentified = await fileService.FileExists("User");
                var fileExists = await fileService.FileExists("Token");

                // A token is requested when the expiry has passed, or when no Token file exists
                // even if ExpirationTime is still in the future.
                if (expirationTime.ToLocalTime() <= DateTime.Now || !fileExists)
                {
                    if (networkService.IsNetworkAvailable)
                    {
                        string url = string.Empty;
                        var headers = new Dictionary<string, string>();
                        headers.Add("siteId", siteId);
                        headers.Add("deviceId", deviceId);
                        headers.Add("Ocp-Apim-Subscription-Key", apiKey);

                        // An existing Token file, even an expired one, leads to a refresh using
                        // its contents instead of a request for a new anonymous token.
                        if (fileExists)
                        {
                            var token = await fileService.LoadAsync<Token>("Token");
                            HttpResponseMessage result;
                            if (userIdentified)
                            {
                                url = apiRoot + settingsService.GetSetting("GetRefreshTokenEndpoint");
                                var user = await fileService.LoadAsync<User>("User");
                                // The user refresh body is an anonymous object with the User
                                // file's DocumentType and DocumentNumber plus the saved
                                // RefreshToken.
                                var request = new { user.DocumentType, user.DocumentNumber, token.RefreshToken };
                                result = await httpClientService.PostAsync(url, request, headers);
                            }
                            else
                            {
                                url = apiRoot + settingsService.GetSetting("GetAnonymousRefreshTokenEndpoint");
                                // Without a User file, the whole saved Token object is posted to
                                // the anonymous refresh endpoint.
                                result = await httpClientService.PostAsync<Token>(url, token, headers);

                            }
                            var response = await result.Content.ReadAsStringAsync();
                            return await SaveToken(result);
                        }

                        url = apiRoot + settingsService.GetSetting("GetAnonymousTokenEndpoint");
                        // With no Token file at all, a new anonymous token is requested with a
                        // null body.
                        var anonymousResult = await httpClientService.PostAsync<object>(url, null, headers);
                        return await SaveToken(anonymousResult);
                    }
                    // Offline with an expired or missing token, the result has no Token and a 408,
                    // which RestClientService passes back to its caller.
                    return new TokenResponse
                    {
                        HttpResponse = new HttpResponseMessage { StatusCode = HttpStatusCode.RequestTimeout }
                    };
                }
                return new TokenResponse
                {
                    Token = await fileService.LoadAsync<Token>("Token"),
                    HttpResponse = new HttpResponseMessage { StatusCode = HttpStatusCode.OK }
                };
            }
            catch (Exception)
            {
                // Any exception along the way yields 400 BadRequest and no Token.
                return new TokenResponse
                {
                    HttpResponse = new HttpResponseMessage { StatusCode = HttpStatusCode.BadRequest }
                };
            }
        }
        /// <summary>
        /// Returns a parsed Token only for a successful response; otherwise the original response
        /// comes back without a Token, so callers must check Token for null.
        /// </summary>
        public async Task<TokenResponse> SaveToken(HttpResponseMessage result)
        {
            try
            {
                if (result.IsSuccessStatusCode)
                {
                    var response = new TokenResponse { HttpResponse = result };
                    response.Token = await jsonService.GetSerializedResponse<Token>(result);
                    // ExpiresIn is added as seconds to the Unix epoch in UTC, so ExpiresIn 3600
                    // gives the epoch plus one hour; GetToken converts this value to local time
                    // before comparing.
                    var expirationDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    expirationDate = expirationDate.AddSeconds(response.Token.ExpiresIn);
                    // The expiry goes to settings storage and the token to the Token file;
                    // GetToken reads both back on its next call.
                    settingsService.AddOrUpdateStorageValue("ExpirationTime", expirationDate);
                    await fileService.SaveAsync<Token>("Token", response.Token);
                    return response;
                }
                return new TokenResponse { HttpResponse = result };
            }
            catch
            {
                // Exceptions, such as a parse failure, become 400 BadRequest without a Token.
                return new TokenResponse { HttpResponse = new HttpResponseMessage { StatusCode = HttpStatusCode.BadRequest } };
            }
        }

        #endregion
    }
}

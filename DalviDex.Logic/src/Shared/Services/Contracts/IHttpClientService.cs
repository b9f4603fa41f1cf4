/*
 * Declares the platform HTTP calls; each takes a full service URL and an optional header
 * dictionary and returns the raw response for the caller to check and read.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace DalviDex.Shared.Services.Contracts
{
    /// <summary>
    /// Cliente HTTP de la plataforma
    /// </summary>
    public interface IHttpClientService
    {
        Task<HttpResponseMessage> PostAsync<TRequest>(string serviceUrl, TRequest request, Dictionary<string, string> headers = null);

        Task<HttpResponseMessage> PutAsync<TRequest>(string serviceUrl, TRequest request, Dictionary<string, string> headers = null);

        Task<HttpResponseMessage> GetAsync(string serviceUrl, Dictionary<string, string> headers = null);

        /// <summary>
        /// Unlike the other three calls, headers has no default here, so every caller must pass it,
        /// even if only as null.
        /// </summary>
        Task<HttpResponseMessage> DeleteAsync(string serviceUrl, Dictionary<string, string> headers);
    }
}

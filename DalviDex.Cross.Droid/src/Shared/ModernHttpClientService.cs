/*
 * Sends HTTP requests for shared code and is registered with the Xamarin.Forms DependencyService
 * as IHttpClientService. Each method creates an HttpClient over ModernHttpClient's
 * NativeMessageHandler and copies any optional headers into DefaultRequestHeaders. It then sends
 * one request and disposes the client once the response has arrived. POST and PUT serialise the
 * request object with Json.NET and send it as UTF-8 application/json. Responses are returned
 * without a status check, so callers must inspect them.
 */
using DalviDex.Shared.Services.Contracts;
using ModernHttpClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(DalviDex.Cross.Shared.ModernHttpClientService))]
namespace DalviDex.Cross.Shared
{
    public class ModernHttpClientService : IHttpClientService
    {
        /// <summary>
        /// When headers is null, none are added; Content-Type cannot be passed here because
        /// DefaultRequestHeaders rejects content headers, so StringContent supplies it.
        /// </summary>
        public async Task<HttpResponseMessage> PostAsync<TRequest>(string serviceUrl, TRequest request, Dictionary<string, string> headers = null)
        {
            using (HttpClient client = new HttpClient(new NativeMessageHandler()))
            {
                string json = JsonConvert.SerializeObject(request);
                if (headers != null)
                {
                    foreach (var header in headers)
                    {
                        client.DefaultRequestHeaders.Add(header.Key, header.Value);
                    }
                }
                // The await sits inside the using block, so the client is not disposed until the
                // response has been received.
                return await client.PostAsync(
                    serviceUrl,
                    new StringContent(json, Encoding.UTF8, "application/json"));
            }
        }

        public async Task<HttpResponseMessage> PutAsync<TRequest>(string serviceUrl, TRequest request, Dictionary<string, string> headers = null)
        {
            using (HttpClient client = new HttpClient(new NativeMessageHandler()))
            {
                string json = JsonConvert.SerializeObject(request);

                if (headers != null)
                {
                    foreach (var header in headers)
                    {
                        client.DefaultRequestHeaders.Add(header.Key, header.Value);
                    }
                }

                return await client.PutAsync(
                    serviceUrl,
                    new StringContent(json, Encoding.UTF8, "application/json"));
            }
        }

        /// <summary>
        /// The URL is wrapped in a Uri first, so a relative or malformed string throws
        /// UriFormatException before any request is sent.
        /// </summary>
        public async Task<HttpResponseMessage> GetAsync(string serviceUrl, Dictionary<string, string> headers = null)
        {
            using (HttpClient client = new HttpClient(new NativeMessageHandler()))
            {
                if (headers != null)
                {
                    foreach (var header in headers)
                    {
                        client.DefaultRequestHeaders.Add(header.Key, header.Value);
                    }
                }
                return await client.GetAsync(
                    new Uri(serviceUrl));

            }
        }


        /// <summary>
        /// Unlike the other methods, headers has no default value, so callers must pass it, though
        /// null is accepted.
        /// </summary>
        public async Task<HttpResponseMessage> DeleteAsync(string serviceUrl, Dictionary<string, string> headers)
        {
            using (HttpClient client = new HttpClient(new NativeMessageHandler()))
            {
                if (headers != null)
                {
                    foreach (var header in headers)
                    {
                        client.DefaultRequestHeaders.Add(header.Key, header.Value);
                    }
                }
                return await client.DeleteAsync(serviceUrl);

            }
        }
    }
}

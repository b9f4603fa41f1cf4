/*
 * Wraps Newtonsoft.Json with its default settings, so wire names come from JsonProperty attributes
 * where the models declare them.
 */
using DalviDex.Shared.Services.Contracts;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;

namespace DalviDex.Shared.Services
{
    /// <summary>
    /// Serialización JSON con Newtonsoft.Json
    /// </summary>
    public class JsonService : IJsonService
    {
        #region Public Methods

        public T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public string Serialize<T>(T value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Reads the whole body as text and hands it to Deserialize; the status code is not looked
        /// at here, so whatever body arrives is parsed as T.
        /// </summary>
        public async Task<T> GetSerializedResponse<T>(HttpResponseMessage response)
        {
            var json = await response.Content.ReadAsStringAsync();
            return Deserialize<T>(json);
        }

        #endregion
    }
}

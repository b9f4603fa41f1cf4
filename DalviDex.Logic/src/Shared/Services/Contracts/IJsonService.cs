using System.Net.Http;
using System.Threading.Tasks;

namespace DalviDex.Shared.Services.Contracts
{
    /// <summary>
    /// Servicio de serialización JSON
    /// </summary>
    public interface IJsonService
    {
        T Deserialize<T>(string json);

        string Serialize<T>(T value);

        /// <summary>
        /// Lee el contenido de la respuesta y lo deserializa
        /// </summary>
        Task<T> GetSerializedResponse<T>(HttpResponseMessage response);
    }
}

using System.Net.Http;
using System.Threading.Tasks;

namespace DalviDex.Shared.Services.Contracts
{
    /// <summary>
    /// Cliente del API: agrega la raíz, el token y los encabezados del API
    /// </summary>
    public interface IRestClientService
    {
        Task<HttpResponseMessage> GetAsync(string endpoint);

        Task<HttpResponseMessage> PostAsync<T>(string endpoint, T parameter);

        Task<HttpResponseMessage> PutAsync<T>(string endpoint, T parameter);

        Task<HttpResponseMessage> DeleteAsync<T>(string endpoint);
    }
}

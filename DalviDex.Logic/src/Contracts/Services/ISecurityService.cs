using DalviDex.Logic.Models.Responses;
using System.Net.Http;
using System.Threading.Tasks;

namespace DalviDex.Logic.Contracts.Services
{
    /// <summary>
    /// Servicio de seguridad de la aplicación.
    /// </summary>
    public interface ISecurityService
    {
        /// <summary>
        /// Obtiene el token.
        /// </summary>
        /// <returns>Token</returns>
        Task<TokenResponse> GetToken();

        /// <summary>
        /// Guarda el token.
        /// </summary>
        /// <param name="result">Token</param>
        /// <returns>Tarea con el resultado del proceso.</returns>
        Task<TokenResponse> SaveToken(HttpResponseMessage result);
    }
}

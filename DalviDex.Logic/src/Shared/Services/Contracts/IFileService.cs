using System.Threading.Tasks;

namespace DalviDex.Shared.Services.Contracts
{
    /// <summary>
    /// Servicio de archivos JSON en el almacenamiento del dispositivo
    /// </summary>
    public interface IFileService
    {
        Task<bool> FileExists(string fileName);

        /// <summary>
        /// Retorna el contenido del archivo, o el valor por defecto si no se puede cargar
        /// </summary>
        Task<T> LoadAsync<T>(string fileName);

        Task SaveAsync<T>(string fileName, T value);

        /// <summary>
        /// Elimina todos los archivos guardados
        /// </summary>
        Task DeleteFiles();

        /// <summary>
        /// true si el archivo existe y se guardó hace menos de cacheTime minutos
        /// </summary>
        bool ExistRecentCache(string fileName, int cacheTime);
    }
}

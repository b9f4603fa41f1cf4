using System.Threading.Tasks;

namespace DalviDex.Logic.Contracts.Services
{
    /// <summary>
    /// Servicio que permite navegar en el interior de la aplicación
    /// </summary>
    public interface ILocalNavigationService
    {
        /// <summary>
        /// Página actual
        /// </summary>
        string CurrentPageKey { get; }

        /// <summary>
        /// Permite deshabilitar el botón de regresar
        /// </summary>
        bool DisableBack { get; }

        /// <summary>
        /// Método que permite retornar a la página anterior
        /// </summary>
        void GoBack();

        /// <summary>
        /// Método que permite navegar hacia la página indicada
        /// </summary>
        /// <param name="pageKey">Identificador de la página a navegar</param>
        void NavigateTo(string pageKey);

        /// <summary>
        /// Método que permite parar la aplicación un tiempo específico.
        /// </summary>
        /// <param name="miliseconds">el tiempo en milisegundos</param>
        /// <returns>la tarea asincrona</returns>
        Task Sleep(int miliseconds);
    }
}

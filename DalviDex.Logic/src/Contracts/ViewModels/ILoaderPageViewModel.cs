namespace DalviDex.Logic.Contracts.ViewModels
{
    using System.Threading.Tasks;

    /// <summary>
    /// Interface para la página loader
    /// </summary>
    public interface ILoaderPageViewModel
    {
        /// <summary>
        /// Método para iniciar la aplicación
        /// </summary>
        /// <returns>La tarea com el resultado</returns>
        Task Start(string idContentType = null, string idContent = null, string idLocation = null);

        /// <summary>
        /// Opens the content named by a notification. It takes the same three identifiers that
        /// Start accepts optionally.
        /// </summary>
        void OpenNotificationDetail(string idContentType, string idContent, string idLocation);
    }
}

namespace DalviDex.Logic.Contracts.ViewModels
{
    using System.Threading.Tasks;

    /// <summary>
    /// Interface que define el contrato entre el View y el ViewModel de Notificaciones.
    /// </summary>
    public interface INotificationsPageViewModel
    {
        /// <summary>
        /// Carga la lista de notificaciones del participante.
        /// </summary>
        Task LoadNotifications();
    }
}

namespace DalviDex.Shared.Services.Contracts
{
    /// <summary>
    /// Servicio de registro del dispositivo para notificaciones
    /// </summary>
    public interface INotificationsService
    {
        void RegisterNotifications();

        void UnregisterNotifications();
    }
}

namespace DalviDex.Shared.Services.Contracts
{
    /// <summary>
    /// Servicio de funciones del teléfono
    /// </summary>
    public interface IPhoneService
    {
        bool IsiOS { get; }

        /// <summary>
        /// Identificador estable del dispositivo
        /// </summary>
        string DeviceId { get; }

        void Call(string phoneNumber);

        /// <summary>
        /// Abre una dirección o un enlace de aplicación; en Android lanza una excepción si nada lo atiende
        /// </summary>
        void OpenUrl(string url);

        bool CanOpenUrl(string url);
    }
}

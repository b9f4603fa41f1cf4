namespace DalviDex.Logic.Contracts.Services
{
    using DalviDex.Logic.Models;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Servicio para acceder a la ubicación del dispositivo.
    /// </summary>
    public interface IGeolocatorService
    {
        /// <summary>
        /// El evento que se dispara cuando ocurre un error en la geolocalización.
        /// </summary>
        event EventHandler<PositionErrorEventArgs> PositionError;

        /// <summary>
        /// Método que se invoca cuando se produce un cambio en la posición del dispositivo.
        /// </summary>
        event EventHandler<PositionEventArgs> PositionChanged;

        /// <summary>
        /// Obtiene o establece el promedio de exactitud deseado con el cual el dispositivo
        ///     retornara la ubicación.
        /// </summary>
        double DesiredAccuracy { get; set; }

        /// <summary>
        /// Obtener si el seguimiento por GPS está activo.
        /// </summary>
        bool IsListening { get; }

        /// <summary>
        /// Indica si la plataforma permite acceder al encabezado.
        /// </summary>
        bool SupportsHeading { get; }

        /// <summary>
        /// Indica si la plataforma permite obtener la ubicación en el dispositivo.
        /// No indica si está habilitado, solo si la plataforma la soporta.
        /// </summary>
        bool IsGeolocationAvailable { get; }

        /// <summary>
        /// Indica si la geolocalización está habilitada en la preferencias del dispositivo.
        /// </summary>
        bool IsGeolocationEnabled { get; }

        /// <summary>
        /// Obtiene la posición actual del dispositivo.
        /// </summary>
        /// <param name="timeoutMilliseconds">El tiempo de espera en milisegundos.</param>
        /// <param name="token">El token de cancelación.</param>
        /// <param name="includeHeading">Si va a incluir el encabezado en la información de la posición</param>
        /// <returns></returns>
        Task<Position> GetPositionAsync(int timeoutMilliseconds = -1, CancellationToken? token = null, bool includeHeading = false);

        /// <summary>
        /// Iniciar el seguimiento por GPS.
        /// </summary>
        /// <param name="minTime">El tiempo mínimo de transición.</param>
        /// <param name="minDistance">La distancia mínima en metros.</param>
        /// <param name="includeHeading">Si se debe incluir el encabezado
        /// para obtener información del movimiento del dispositivo.</param>
        /// <returns>El estado true si activó la sesión, false en caso contrario.</returns>
        Task<bool> StartListeningAsync(int minTime, double minDistance, bool includeHeading = false);

        /// <summary>
        /// Detiene el seguimiento por GPS.
        /// </summary>
        /// <returns>El estado 'true' si se detiene la sesión, 'false' en caso contrario.</returns>
        Task<bool> StopListeningAsync();
    }
}

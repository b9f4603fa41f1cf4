/*
 * Wraps the geolocation plugin's shared CrossGeolocator.Current instance behind
 * IGeolocatorService. The plugin's positions, events and errors become the app's own Position,
 * PositionEventArgs and PositionErrorEventArgs. Properties and the listening calls pass straight
 * through to the plugin. Every GeolocatorService instance therefore reads and changes the same
 * plugin state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Models;
using Plugin.Geolocator;

namespace DalviDex.Cross.Services
{
    /// <summary>
    /// The device's location through the geolocation plugin, in the app's own position types.
    /// </summary>
    public class GeolocatorService : IGeolocatorService
    {
        #region Eventos Públicos

        public event EventHandler<PositionErrorEventArgs> PositionError;

        public event EventHandler<PositionEventArgs> PositionChanged;

        #endregion Eventos Públicos

        #region Constructores

        public GeolocatorService()
        {
            // The handlers stay on the shared plugin instance and re-raise each event with this
            // service as sender.
            CrossGeolocator.Current.PositionChanged += (sender, e) => PositionChanged?.Invoke(this, new PositionEventArgs(ToPosition(e.Position)));
            // The plugin's error value is cast to GeolocationError by number, so both enumerations
            // must keep matching values.
            CrossGeolocator.Current.PositionError += (sender, e) => PositionError?.Invoke(this, new PositionErrorEventArgs((GeolocationError)e.Error));
        }

        #endregion Constructores

        #region Propiedades Públicas

        /// <summary>
        /// Stored on the shared plugin instance, so a value set here applies to every caller.
        /// </summary>
        public double DesiredAccuracy
        {
            get { return CrossGeolocator.Current.DesiredAccuracy; }
            set { CrossGeolocator.Current.DesiredAccuracy = value; }
        }

        public bool IsListening => CrossGeolocator.Current.IsListening;

        public bool SupportsHeading => CrossGeolocator.Current.SupportsHeading;

        public bool IsGeolocationAvailable => CrossGeolocator.Current.IsGeolocationAvailable;

        public bool IsGeolocationEnabled => CrossGeolocator.Current.IsGeolocationEnabled;

        #endregion Propiedades Públicas

        #region Métodos Públicos

        /// <summary>
        /// Null when the device gives no position.
        /// </summary>
        public async Task<Position> GetPositionAsync(int timeoutMilliseconds = -1, CancellationToken? token = null, bool includeHeading = false)
        {
            var position = await CrossGeolocator.Current.GetPositionAsync(timeoutMilliseconds, token, includeHeading);
            return position == null ? null : ToPosition(position);
        }

        public Task<bool> StartListeningAsync(int minTime, double minDistance, bool includeHeading = false)
        {
            return CrossGeolocator.Current.StartListeningAsync(minTime, minDistance, includeHeading);
        }

        public Task<bool> StopListeningAsync()
        {
            return CrossGeolocator.Current.StopListeningAsync();
        }

        #endregion Métodos Públicos

        #region Métodos Privados

        /// <summary>
        /// Only latitude and longitude are copied; other plugin fields such as heading are dropped.
        /// </summary>
        private static Position ToPosition(Plugin.Geolocator.Abstractions.Position position)
        {
            return new Position { Latitude = position.Latitude, Longitude = position.Longitude };
        }

        #endregion Métodos Privados
    }
}

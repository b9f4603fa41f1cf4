// Stand-in for Plugin.Geolocator (Xam.Plugin.Geolocator, NuGet package not served here):
// CrossGeolocator.Current with the members DalviDex.Cross.Services.GeolocatorService calls.
// The device's position is GeolocatorImplementation.CurrentPosition, which the stand-in phone sets
// at start (its --position or PHONE_POSITION). While no position is set, location counts as turned off.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    /// <summary>
    /// Position here carries only latitude and longitude, while the plugin's Position also has
    /// accuracy, altitude, heading, speed and a timestamp.
    /// </summary>
    public class Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public enum GeolocationError
    {
        PositionUnavailable,
        Unauthorized
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position)
        {
            Position = position;
        }

        public Position Position { get; private set; }
    }

    public class PositionErrorEventArgs : EventArgs
    {
        public PositionErrorEventArgs(GeolocationError error)
        {
            Error = error;
        }

        public GeolocationError Error { get; private set; }
    }

    public interface IGeolocator
    {
        event EventHandler<PositionErrorEventArgs> PositionError;
        event EventHandler<PositionEventArgs> PositionChanged;
        double DesiredAccuracy { get; set; }
        bool IsListening { get; }
        bool SupportsHeading { get; }
        bool IsGeolocationAvailable { get; }
        bool IsGeolocationEnabled { get; }
        Task<Position> GetPositionAsync(int timeoutMilliseconds = Timeout.Infinite, CancellationToken? token = null, bool includeHeading = false);
        Task<bool> StartListeningAsync(int minTime, double minDistance, bool includeHeading = false);
        Task<bool> StopListeningAsync();
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new GeolocatorImplementation();
    }

    public class GeolocatorImplementation : IGeolocator
    {
        /// <summary>The device's position; null means no fix (location turned off).</summary>
        public static Position CurrentPosition { get; set; }

        public event EventHandler<PositionErrorEventArgs> PositionError;
        // The position does not move while the app runs: no change is ever reported.
        public event EventHandler<PositionEventArgs> PositionChanged { add { } remove { } }

        public double DesiredAccuracy { get; set; } = 100;
        public bool IsListening { get; private set; }
        public bool SupportsHeading => false;
        public bool IsGeolocationAvailable => true;
        public bool IsGeolocationEnabled => CurrentPosition != null;

        public Task<Position> GetPositionAsync(int timeoutMilliseconds = Timeout.Infinite, CancellationToken? token = null, bool includeHeading = false)
        {
            var position = CurrentPosition;
            if (position == null)
                PositionError?.Invoke(this, new PositionErrorEventArgs(GeolocationError.PositionUnavailable));
            // The timeout, token and includeHeading arguments are ignored and the answer is
            // immediate: a copy of CurrentPosition, or null after PositionError is raised. The
            // plugin instead waits for a fix for up to the timeout.
            return Task.FromResult(position == null ? null : new Position(position.Latitude, position.Longitude));
        }

        public Task<bool> StartListeningAsync(int minTime, double minDistance, bool includeHeading = false)
        {
            // minTime, minDistance and includeHeading are ignored here, and only the flag is set.
            IsListening = true;
            return Task.FromResult(true);
        }

        public Task<bool> StopListeningAsync()
        {
            IsListening = false;
            return Task.FromResult(true);
        }
    }
}

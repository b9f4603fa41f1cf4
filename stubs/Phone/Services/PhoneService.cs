// The device's IPhoneService (the app's platform service, missing from the project): an Android
// phone with a stable device id; calls, links and app stores are reported on the phone's screen.
// Only the apps given with --apps are installed, so any other app link (waze://, ...) throws, as
// Android does when nothing handles it.
using System;
using System.IO;
using DalviDex.Shared.Services.Contracts;
using Xamarin.Forms;

[assembly: Dependency(typeof(DalviDex.Phone.Services.PhoneService))]
namespace DalviDex.Phone.Services
{
    public class PhoneService : IPhoneService
    {
        private static readonly string[] HandledSchemes = { "http", "https", "market", "tel", "mailto" };

        public bool IsiOS
        {
            get { return false; }
        }

        public string DeviceId
        {
            get
            {
                var path = Path.Combine(StandInPhone.Current.Storage, "device-id");
                if (!File.Exists(path))
                    File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(path);
            }
        }

        public void Call(string phoneNumber)
        {
            Android.Host.Screen.Report("llamada a " + phoneNumber);
        }

        public void OpenUrl(string url)
        {
            if (!CanOpenUrl(url))
                throw new InvalidOperationException("Ninguna aplicación abre " + url);
            Android.Host.Screen.Report((url.StartsWith("market:") || url.Contains("play.google.com") ? "tienda de aplicaciones: " : "abre ") + url);
        }

        public bool CanOpenUrl(string url)
        {
            var colon = url == null ? -1 : url.IndexOf(':');
            return colon > 0 && (Array.IndexOf(HandledSchemes, url.Substring(0, colon).ToLowerInvariant()) >= 0 ||
                Array.IndexOf(StandInPhone.Current.Apps, url.Substring(0, colon).ToLowerInvariant()) >= 0);
        }
    }
}

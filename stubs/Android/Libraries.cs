// Stand-ins for the Android-side libraries MainActivity calls: Gcm.Client (GcmClient: the
// registration is reported on the phone's screen), Plugin.Permissions
// (PermissionsImplementation: no permission request is ever pending here),
// ZXing.Net.Mobile.Forms.Android.Platform.Init and Xamarin.FormsMaps.Init (no renderers to set up).
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Gcm.Client
{
    public static class GcmClient
    {
        public static void CheckDevice(Context context)
        {
        }

        public static void CheckManifest(Context context)
        {
        }

        public static void Register(Context context, params string[] senderIds)
        {
            Android.Host.Report("notificaciones: registrado (" + string.Join(",", senderIds) + ")");
        }

        public static void UnRegister(Context context)
        {
            Android.Host.Report("notificaciones: registro eliminado");
        }
    }
}

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}

namespace ZXing.Net.Mobile.Forms.Android
{
    public static class Platform
    {
        public static void Init()
        {
        }
    }
}

namespace Xamarin
{
    public static class FormsMaps
    {
        public static void Init(Activity activity, Bundle bundle)
        {
        }
    }
}

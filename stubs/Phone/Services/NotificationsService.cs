// The device's INotificationsService (the app's platform service, missing from the project):
// registers the device for push notifications through the Android host, App.Context (MainActivity).
using DalviDex.Cross;
using DalviDex.Shared.Services.Contracts;
using Xamarin.Forms;

[assembly: Dependency(typeof(DalviDex.Phone.Services.NotificationsService))]
namespace DalviDex.Phone.Services
{
    public class NotificationsService : INotificationsService
    {
        public void RegisterNotifications()
        {
            App.Context.RegisterToNotifications();
        }

        public void UnregisterNotifications()
        {
            App.Context.UnregisterNotifications();
        }
    }
}

// The device's ISocialService (the app's platform service, missing from the project): the
// interface has no members.
using DalviDex.Shared.Services.Contracts;
using Xamarin.Forms;

[assembly: Dependency(typeof(DalviDex.Phone.Services.SocialService))]
namespace DalviDex.Phone.Services
{
    public class SocialService : ISocialService
    {
    }
}

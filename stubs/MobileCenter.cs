// Stand-in for Microsoft.Azure.Mobile (Mobile Center SDK, NuGet package not served here):
// MobileCenter.Configure, which MainActivity calls with the app secret. There is no Mobile Center
// to reach here, so it has nothing to set up; Analytics logs its events on its own.
namespace Microsoft.Azure.Mobile
{
    public static class MobileCenter
    {
        public static void Configure(string appSecret)
        {
        }
    }
}

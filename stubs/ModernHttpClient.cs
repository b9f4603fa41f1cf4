// Stand-in for ModernHttpClient (NuGet package not served here): NativeMessageHandler, the
// platform's native HTTP handler, is the managed HttpClientHandler.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}

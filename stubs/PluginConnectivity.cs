// Stand-in for Plugin.Connectivity (Xam.Plugin.Connectivity, NuGet package not served here):
// CrossConnectivity.Current.IsConnected, read from the machine's network interfaces.
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }

    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new MachineConnectivity();
    }

    internal class MachineConnectivity : IConnectivity
    {
        // Any interface that is up counts, the loopback one too: the backend stand-in is reached
        // through it on this machine.
        public bool IsConnected
        {
            get
            {
                return NetworkInterface.GetIsNetworkAvailable() ||
                       NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up);
            }
        }
    }
}

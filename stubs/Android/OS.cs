// Stand-in for Android.OS (Xamarin.Android): Bundle, and Process, whose KillProcess ends the phone's app.
namespace Android.OS
{
    public class Bundle
    {
    }

    public static class Process
    {
        public static int MyPid()
        {
            return System.Diagnostics.Process.GetCurrentProcess().Id;
        }

        public static void KillProcess(int pid)
        {
            if (Host.Screen != null)
                Host.Screen.Exit();
            else
                System.Environment.Exit(0);
        }
    }
}

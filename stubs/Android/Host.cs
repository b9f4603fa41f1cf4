// Stand-in for the phone behind the Android classes: the screen that dialogs and reports go to,
// the UI thread that RunOnUiThread and Device.BeginInvokeOnMainThread post to, and the process
// that KillProcess ends. The stand-in phone (stubs/Phone) sets both before it starts MainActivity.
using System;
using System.Threading;

namespace Android
{
    /// <summary>What the Android stand-in shows on, or asks of, the phone.</summary>
    public interface IPhoneScreen
    {
        void ShowProgress(string message);

        void HideProgress();

        /// <summary>Shows an alert with its buttons; answer gets the index of the button chosen.</summary>
        void ShowAlert(string title, string message, string[] buttons, Action<int> answer);

        /// <summary>Something the phone did outside the app: a link opened, a registration, ...</summary>
        void Report(string text);

        /// <summary>The app's process ends.</summary>
        void Exit();
    }

    public static class Host
    {
        public static IPhoneScreen Screen { get; set; }

        /// <summary>The phone's main (UI) thread; null runs posted work at once.</summary>
        public static SynchronizationContext UiThread { get; set; }

        internal static bool IsOnUiThread
        {
            get { return UiThread == null || SynchronizationContext.Current == UiThread; }
        }

        internal static void Post(Action action)
        {
            if (UiThread == null)
                action();
            else
                UiThread.Post(_ => action(), null);
        }

        internal static void Report(string text)
        {
            if (Screen != null)
                Screen.Report(text);
            else
                Console.WriteLine(">> " + text);
        }
    }
}

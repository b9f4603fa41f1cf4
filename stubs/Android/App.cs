// Stand-in for Android.App (Xamarin.Android): Activity with the lifecycle methods MainActivity
// overrides and the entry points the stand-in phone calls as Android's system would, the
// [Activity] and [IntentFilter] attributes, ProgressDialog and AlertDialog.Builder, which show on
// the phone's screen (Host.Screen); the phone answers an alert's buttons.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
    }

    public class Activity : Context
    {
        public Intent Intent { get; set; }

        /// <summary>Runs at once on the UI thread, otherwise posts to it.</summary>
        public void RunOnUiThread(Action action)
        {
            if (Host.IsOnUiThread)
                action();
            else
                Host.Post(action);
        }

        public void Finish()
        {
            // Android's Finish leaves the closing to the system, which then runs the pause, stop
            // and destroy callbacks; here none of them runs and the phone's screen closes at once.
            Host.Report("la actividad terminó");
            if (Host.Screen != null)
                Host.Screen.Exit();
        }

        /// <summary>
        /// Empty in this stub, so an override that skips base.OnCreate goes unnoticed, whereas
        /// Android throws SuperNotCalledException.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        /// <summary>Back, released, goes to OnBackPressed.</summary>
        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            // Any released Back key counts here; Android calls OnBackPressed only when the key was
            // tracked and not cancelled.
            if (keyCode == Keycode.Back)
            {
                OnBackPressed();
                return true;
            }
            return false;
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        #region What the system calls

        public void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        public void PerformResume()
        {
            OnResume();
        }

        public void PerformNewIntent(Intent intent)
        {
            OnNewIntent(intent);
        }

        #endregion
    }

    public enum ProgressDialogStyle
    {
        Spinner = 0
    }

    /// <summary>Shown on the phone's screen as a busy line with its message.</summary>
    public class ProgressDialog
    {
        private string message;

        public ProgressDialog(Context context)
        {
        }

        public bool Indeterminate { get; set; }

        public void SetProgressStyle(ProgressDialogStyle style)
        {
        }

        public void SetCancelable(bool flag)
        {
        }

        public void SetMessage(string message)
        {
            this.message = message;
        }

        public void Show()
        {
            if (Host.Screen != null)
                Host.Screen.ShowProgress(message);
        }

        public void Dismiss()
        {
            if (Host.Screen != null)
                Host.Screen.HideProgress();
        }
    }

    public class AlertDialog
    {
        public class Builder
        {
            private readonly List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>> buttons = new List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();
            private string title;
            private string message;

            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title)
            {
                this.title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                this.message = message;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                // The flag is ignored here; on Android a non-cancelable dialog cannot be closed
                // with Back.
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                // Both button methods append to one list, so a second call adds another button,
                // whereas Android replaces the button of that kind.
                buttons.Add(new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler));
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons.Add(new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler));
                return this;
            }

            /// <summary>The phone shows the alert; the chosen button's handler runs on the UI thread.</summary>
            public AlertDialog Show()
            {
                var dialog = new AlertDialog();
                var texts = buttons.ConvertAll(b => b.Key).ToArray();
                Action<int> answer = index =>
                {
                    var handler = buttons[index].Value;
                    if (handler != null)
                        handler(dialog, new DialogClickEventArgs());
                };
                if (Host.Screen != null)
                    Host.Screen.ShowAlert(title, message, texts, answer);
                return dialog;
            }
        }
    }
}

namespace Android.Support.V7.App
{
    public class ActionBar
    {
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
        }

        public void SetDisplayShowTitleEnabled(bool showTitle)
        {
        }

        public void SetHomeButtonEnabled(bool enabled)
        {
        }

        public void SetHomeAsUpIndicator(int resId)
        {
        }
    }

    public class AppCompatActivity : Android.App.Activity
    {
        /// <summary>Available once OnCreate has run.</summary>
        public ActionBar SupportActionBar { get; private set; }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SupportActionBar = new ActionBar();
        }
    }
}

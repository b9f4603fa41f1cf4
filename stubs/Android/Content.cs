// Stand-in for Android.Content and Android.Content.PM (Xamarin.Android): Context, Intent with its
// string extras, the dialog click arguments, and the enums MainActivity names.
using System;
using System.Collections.Generic;

namespace Android.Content
{
    public abstract class Context
    {
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        private readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        /// <summary>Null when the extra is missing, as on Android.</summary>
        public string GetStringExtra(string name)
        {
            string value;
            return extras.TryGetValue(name, out value) ? value : null;
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        SensorPortrait = 7
    }

    public enum Permission
    {
    }
}

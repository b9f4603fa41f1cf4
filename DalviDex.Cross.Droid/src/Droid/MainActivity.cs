/*
 * Hosts the Xamarin.Forms app on Android and gives shared code access to Android-only features. On
 * creation it fixes the thread culture to es-CO, sets up the action bar and a blocking spinner
 * dialog, and initialises Forms, barcode scanning and maps. It then stores itself in App.Context
 * and starts App with any notification extras from the launching intent. If another intent reaches
 * the running activity, the same three extras go to the loader page instead. Its public methods
 * show or hide the spinner from any thread and register or unregister GCM push notifications.
 * Failures from GCM are sent to analytics rather than thrown.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Gcm.Client;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DalviDex.Logic.Contracts;
using ZXing.Net.Mobile.Forms.Android;
using System.Threading;
using System.Globalization;
using Microsoft.Azure.Mobile;
using Microsoft.Azure.Mobile.Analytics;
using DalviDex.Logic.Resources;

namespace DalviDex.Cross.Droid
{
	/// <summary>
	/// The intent filter lets melrania: links open this activity.
	/// </summary>
	[Activity(Label = "Mundo Melrania", Icon = "@drawable/icon", Theme = "@style/MainTheme", ScreenOrientation = ScreenOrientation.SensorPortrait)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
    DataScheme = "melrania",
    Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    public class MainActivity : FormsAppCompatActivity, IContext
    {        
        // Created in OnCreate; ShowProgressDialog and HideProgressDialog use it directly, so they
        // must not be called before OnCreate has run.
        ProgressDialog progressDialog;        
        // Stored and returned only through NotificationRegistrationCompleted; nothing in this
        // class sets it.
        bool notificationRegistrationCompleted;
        // Runs when an intent, such as a tapped notification, reaches the existing activity;
        // GetStringExtra gives null for any missing key, so the loader page may receive nulls.
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            string contentType = intent.GetStringExtra("idContentType");
            string contentId = intent.GetStringExtra("idContent");
            string location = intent.GetStringExtra("idLocation");
            App.Locator.LoaderPage.OpenNotificationDetail(contentType, contentId, location);
        }

        protected override void OnCreate(Bundle bundle)
		{
            // Number and date formatting follows Colombian Spanish whatever the device locale is;
            // OnResume applies the same culture again.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("es-CO");
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;

            // Both layouts must be set before base.OnCreate, which inflates the tab bar and
            // toolbar from them.
            TabLayoutResource = Resource.Layout.Tabbar;
			ToolbarResource = Resource.Layout.Toolbar;
						
            base.OnCreate (bundle);
            // SupportActionBar exists only after base.OnCreate; the up button shows the hamburger
            // icon instead of the default arrow.
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetDisplayShowTitleEnabled(false);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.hamburger_icon);

            progressDialog = new ProgressDialog(this);
            progressDialog.Indeterminate = true;
		    progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
		    // The back key cannot dismiss the dialog, so it stays until HideProgressDialog is
		    // called.
		    progressDialog.SetCancelable(false);           

            // These initialisations must come before LoadApplication, which builds pages that may
            // use Forms, scanner and map renderers.
            Xamarin.Forms.Forms.Init (this, bundle);
            ZXing.Net.Mobile.Forms.Android.Platform.Init();
            Xamarin.FormsMaps.Init(this, bundle);
            
            // Set before App is constructed so that App's own code can already call back into this
            // activity.
            App.Context = this;
            MobileCenter.Configure(AppConfigurations.AndroidAnalyticsAppId);
            // On a cold start from a notification, the extras come from the launching intent; when
            // an extra is absent its value is null.
            string contentType = this.Intent.GetStringExtra("idContentType");
            string contentId = this.Intent.GetStringExtra("idContent");
            string location = this.Intent.GetStringExtra("idLocation");
            LoadApplication (new App(contentType, contentId, location));
		}

        static void SetFont(Android.Graphics.Typeface font, Java.Lang.Reflect.Field staticField)
        {
            staticField.Accessible = true;
            staticField.Set(null, font);
        }

        public bool NotificationRegistrationCompleted
        {
            get { return notificationRegistrationCompleted; }
            set { notificationRegistrationCompleted = value; }
        }

        // Dismiss is posted to the UI thread, so callers on background threads can use it.
        public void HideProgressDialog()
        {
            RunOnUiThread(() => {
                progressDialog.Dismiss();
            });
        }

        // CheckDevice and CheckManifest run first so an unsupported device or manifest throws
        // before Register; any exception is recorded as a NotificationRegistrationError event with
        // message, source and stack trace instead of reaching the caller.
        public void RegisterToNotifications()
        {
            try
            {
                GcmClient.CheckDevice(this);
                GcmClient.CheckManifest(this);
                Log.Info("MainActivity", "Registering...");
                GcmClient.Register(this, AppConfigurations.AndroidProjectNumber);
            }
            catch (Exception ex)
            {
                Dictionary<string, string> eventProperties = new Dictionary<string, string>();
                eventProperties.Add("Message", ex.Message);
                eventProperties.Add("Source", ex.Source);
                eventProperties.Add("StackTrace", ex.StackTrace);
                Analytics.TrackEvent("NotificationRegistrationError", eventProperties);
            }
        }

        // The message is set again on every call before the dialog is shown, on the UI thread.
        public void ShowProgressDialog()
        {
            RunOnUiThread(() => {
                progressDialog.SetMessage("Por favor espere...");
                progressDialog.Show();
            });
        }

        // Errors use the same event name as registration, so analytics lists failures from both
        // methods under NotificationRegistrationError.
        public void UnregisterNotifications()
        {
            try
            {
                GcmClient.UnRegister(this);
            }
            catch (Exception ex)
            {
                Dictionary<string, string> eventProperties = new Dictionary<string, string>();
                eventProperties.Add("Message", ex.Message);
                eventProperties.Add("Source", ex.Source);
                eventProperties.Add("StackTrace", ex.StackTrace);
                Analytics.TrackEvent("NotificationRegistrationError", eventProperties);
            }
           
        }

        // A missing navigator counts as 0. For example, one page on the stack and no modals (1, 0)
        // opens the exit prompt, while two pages or one modal go to base for normal back
        // navigation.
        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                var navigationCount = App.Navigator == null ? 0 : App.Navigator.Navigation.NavigationStack.Count;
                var modalCount = App.ModalNavigator == null ? 0 : App.ModalNavigator.Navigation.ModalStack.Count;

                if (navigationCount <= 1 && modalCount <= 0)
                {
                    //salir
                    AlertDialog.Builder alert = new AlertDialog.Builder(this);

                    alert.SetTitle(AppResources.ApplicationName);
                    alert.SetMessage(AppResources.ExitApplicationMessage);
                    alert.SetCancelable(false);
                    alert.SetPositiveButton(AppResources.YesButtonText, (senderAlert, args) => {
                        // Choosing yes kills this process at once instead of finishing the
                        // activity.
                        Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                    });
                    // Choosing no leaves the app as it was; the dialog just closes.
                    alert.SetNegativeButton(AppResources.NoButtonText, (senderAlert, args) =>
                    {
                        
                    });


                    alert.Show();
                    // Once the prompt is shown, base.OnKeyUp is not called, so no back navigation
                    // happens.
                    return false;
                }
            }
            return base.OnKeyUp(keyCode, e);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Applied on every resume so the UI thread uses es-CO again whenever the activity
            // returns to the foreground.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("es-CO");
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Results go to Plugin.Permissions so its pending permission requests can complete;
            // base is not called.
            Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}

// Stand-in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity (the Forms Android host) with
// no renderer: pages live as Forms objects only. LoadApplication makes the app current and starts
// it; Back, not handled by the pages, pops the modal or navigation page on top, as Forms does.
using System.Linq;
using Android.Support.V7.App;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AppCompatActivity
    {
        private Application application;

        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            this.application = application;
            Application.Current = application;
            application.SendStart();
        }

        public override void OnBackPressed()
        {
            if (application != null && application.MainPage != null)
            {
                var modalStack = application.MainPage.Navigation.ModalStack;
                if (modalStack.Count > 0)
                {
                    if (!modalStack.Last().SendBackButtonPressed())
                        application.MainPage.Navigation.PopModalAsync();
                    return;
                }
                if (application.MainPage.SendBackButtonPressed())
                    return;
            }
            base.OnBackPressed();
        }
    }
}

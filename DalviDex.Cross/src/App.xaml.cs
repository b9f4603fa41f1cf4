using System;
using DalviDex.Cross.Infrastructure;
using DalviDex.Cross.Pages;
using DalviDex.Logic.Contracts;
using Xamarin.Forms;

namespace DalviDex.Cross
{
    public partial class App : Application
    {
        #region Propiedades Publicas

        /// <summary>
        /// The "Locator" resource of App.xaml.
        /// </summary>
        public static InstanceLocator Locator { get; private set; }

        /// <summary>
        /// The navigation page that is shown; pages are pushed onto it.
        /// </summary>
        public static NavigationPage Navigator { get; set; }

        public static NavigationPage ModalNavigator { get; set; }

        /// <summary>
        /// The platform's context (the Android activity), set before the App is built.
        /// </summary>
        public static IContext Context { get; set; }

        /// <summary>
        /// False while the app sleeps; a navigation asked meanwhile sets PendingNavigation and is
        /// issued again on resume.
        /// </summary>
        public static bool CanNavigate { get; set; }

        public static bool PendingNavigation { get; set; }

        #endregion Propiedades Publicas

        #region Constructores

        /// <summary>
        /// Shows the loader page and starts the app; the ids are those of a notification that
        /// opened it (null otherwise).
        /// </summary>
        public App(string contentType, string contentId, string location)
        {
            InitializeComponent();
            Locator = (InstanceLocator)Resources["Locator"];
            CanNavigate = true;

            var loaderPage = new LoaderPage();
            NavigationPage.SetHasNavigationBar(loaderPage, false);
            Navigator = new NavigationPage(loaderPage);
            MainPage = Navigator;

            Locator.MenuPage.SessionStartTime = DateTime.Now;
            Locator.LoaderPage.Start(contentType, contentId, location);
        }

        #endregion Constructores

        #region Metodos Protegidos

        protected override void OnSleep()
        {
            CanNavigate = false;
            Locator.MenuPage.MetricSessionApplication();
        }

        protected override void OnResume()
        {
            Locator.MenuPage.SessionStartTime = DateTime.Now;
            CanNavigate = true;
            if (PendingNavigation)
            {
                PendingNavigation = false;
                Locator.NavigationService.NavigateTo(Locator.NavigationService.CurrentPageKey);
            }
        }

        #endregion Metodos Protegidos
    }
}

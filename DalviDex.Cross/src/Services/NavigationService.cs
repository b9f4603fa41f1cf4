/*
 * Turns string page keys into Xamarin.Forms navigation. NavigateTo records the key, then does one
 * of two things: it pushes a new page instance onto the shared App.Navigator stack, or, for root
 * keys, it replaces Application.Current.MainPage through the SetMainPage overloads. The Page
 * overload of SetMainPage wraps the page in a fresh NavigationPage that becomes both App.Navigator
 * and the main page, so later pushes land on that new stack. The modal helpers keep a separate
 * stack in App.ModalNavigator, which OpenModal must create before NavigateInModal or GoBackInModal
 * use it. The dialog and settings services are resolved once, at construction.
 */
using DalviDex.Cross.Pages;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Shared.Services.Contracts;
using CommonServiceLocator;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DalviDex.Cross.Services
{
    public class NavigationService : ILocalNavigationService
    {
        #region Campos Privados

        /// <summary>
        /// Used only to show the page-not-found message for unrecognised keys.
        /// </summary>
        private IDialogService dialogService;
        /// <summary>
        /// Holds the last key passed to NavigateTo. It is set even when navigation is deferred or
        /// the key is unknown.
        /// </summary>
        private string currentPageKey;
        /// <summary>
        /// Reset to false at the start of every NavigateTo call.
        /// </summary>
        private bool disableBack;
        private ISettingsService settingsService;

        #endregion Campos Privados

        #region Constructores

        /// <summary>
        /// Both services come from ServiceLocator.Current, so they must be registered before this
        /// class is constructed, or GetInstance fails.
        /// </summary>
        public NavigationService()
        {
            this.dialogService = ServiceLocator.Current.GetInstance<IDialogService>();
            this.settingsService = ServiceLocator.Current.GetInstance<ISettingsService>();
        }

        #endregion Constructores

        #region Propiedades Publicas

        public string CurrentPageKey
        {
            get { return this.currentPageKey; }
        }

        public bool DisableBack
        {
            get { return this.disableBack; }
        }

        #endregion Propiedades Publicas

        #region Metodos Publicos

        /// <summary>
        /// Because this is async void, callers cannot await the pop. It removes the top page of
        /// App.Navigator, not of the modal stack.
        /// </summary>
        public async void GoBack()
        {
            await App.Navigator.PopAsync();
        }

        /// <summary>
        /// Permite la navegación entre las distintas páginas.
        /// </summary>
        /// <param name="pageKey">
        /// <b>Main:</b> Página principal.
        /// <b>Terms:</b> Página de terminos y condiciones.
        /// </param>
        public async void NavigateTo(string pageKey)
        {
            // Recorded before the platform check, so a deferred Android request still leaves its
            // key here. For example, NavigateTo("Terms") while App.CanNavigate is false sets the
            // key to "Terms" and only flags PendingNavigation.
            this.currentPageKey = pageKey;
            this.disableBack = false;
            // Non-Android platforms always navigate; Android navigates only while App.CanNavigate
            // is true.
            if (App.CanNavigate || Device.OS != TargetPlatform.Android)
            {
                // Keys are matched exactly and case-sensitively, and a null key falls through to
                // default. Most keys push a fresh page instance, so repeating a key stacks another
                // copy instead of reusing the earlier one.
                switch (pageKey)
                {
                    case "Main":
                        this.SetMainPage(pageKey);
                        break;
                    // Android and other platforms get different login page classes.
                    case "LoginInLine":
                        if (Device.OS == TargetPlatform.Android)
                            this.Navigate(new LoginPage());
                        else
                            this.Navigate(new LoginIOSPage());
                        break;
                    case "SignUp":
                        if (Device.OS == TargetPlatform.Android)
                        {
                            this.Navigate(new SignUpPage());
                        }
                        else
                        {
                            this.Navigate(new SignUpIOSPage());
                        }
                        break;
                    case "Terms":
                        Navigate(new TermsPage());
                        break;
                    case "Sweepstakes":
                        Navigate(new SweepstakesPage());
                        break;
                    case "PersonalCoupons":
                        Navigate(new PersonalCouponsPage());
                        break;
                    case "PointTranfers":
                        Navigate(new PointTransfersPage());
                        break;
                    case "CouponDetail":
                        Navigate(new PersonalCouponsDetailsPage());
                        break;
                    case "Alliances":
                        Navigate(new AlliancesPage());
                        break;
                    case "ServiceClient":
                        Navigate(new ServiceClientPage());
                        break;
                    case "Points":
                        Navigate(new PointsPage());
                        break;
                    case "PointsCatalog":
                        Navigate(new PointsCatalogPage());
                        break;
                    case "PromotionDetail":
                        Navigate(new PromotionDetailsPage());
                        break;
                    case "Notifications":
                        Navigate(new NotificationsPage());
                        break;
                    case "StoreDetail":
                        Navigate(new StoreDetailPage());
                        break;
                    // Like GoBackInModal below, this key pops the main App.Navigator stack through
                    // GoBack.
                    case "CloseModal":
                        this.GoBack();
                        break;
                    case "Redemption":
                        Navigate(new RedemptionPage());
                        break;
                    case "Collectibles":
                        Navigate(new CollectiblesPage());
                        break;
                    case "CollectibleDetail":
                        Navigate(new CollectibleDetailPage());
                        break;
                    case "CollectibleCards":
                        Navigate(new CollectibleCardsPage());
                        break;
                    case "PointsCatalogDetail":
                        Navigate(new PointsCatalogDetailPage());
                        break;
                    case "Redemptions":
                        Navigate(new RedemptionsPage());
                        break;
                    case "NotificationsSettings":
                        Navigate(new NotificationsSettingsPage());
                        break;
                    case "ShoppingList":
                        Navigate(new ShoppingListPage());
                        break;
                    case "SearchStores":
                        Navigate(new SearchStoresPage());
                        break;
                    // Both passcode keys open the same PasscodePage; only the stored
                    // CurrentPageKey tells them apart.
                    case "PasscodeFromTransfers":
                        Navigate(new PasscodePage());
                        break;
                    case "Passcode":
                        Navigate(new PasscodePage());
                        break;
                    case "CollectibleProductDetail":
                        Navigate(new CollectibleProductDetailPage());
                        break;
                    case "RedemptionDetail":
                        Navigate(new RedemptionDetailsPage());
                        break;
                    case "SearchStoresResult":
                        Navigate(new SearchStoresResultPage());
                        break;
                    case "CustomShoppingList":
                        Navigate(new CustomShoppingListPage());
                        break;
                    case "CustomProductList":
                        Navigate(new CustomProductsListPage());
                        break;
                    case "DetailRedemptionCode":
                        Navigate(new DetailRedemptionCodesPage());
                        break;
                    case "LocationSettings":
                        Navigate(new LocationSettingsPage());
                        break;
                    case "Favorites":
                        Navigate(new FavoritesPage());
                        break;
                    case "Segments":
                        Navigate(new SegmentsPage());
                        break;
                    case "RedemptionCodes":
                        Navigate(new RedemptionCodesPage());
                        break;
                    // These root keys replace the main page instead of pushing, which discards the
                    // current back stack.
                    case "Welcome":
                    case "WelcomeMelrania":
                    case "Login":
                        this.SetMainPage(pageKey);
                        break;
                    case "GoBackInModal":
                        this.GoBack();
                        break;
                    case "ContentTerms":
                        Navigate(new ContentTermsPage());
                        break;
                    case "ContentTermsPage":
                        Navigate(new ContentTermsPage());
                        break;
                    // Passes "HideMenu" to the string overload of SetMainPage, which closes the
                    // side menu.
                    case "HideMenu":
                        this.SetMainPage("HideMenu");
                        break;
                    case "InformativeTerms":
                        Navigate(new InformativeTermsPage());
                        break;
                    case "DeliveryInfo":
                        // Exact, case-sensitive match on the SiteId setting; any other value gets
                        // the generic delivery page.
                        if (this.settingsService.GetSetting("SiteId").Equals("melrania"))
                            Navigate(new DeliveryInfoMelraniaPage());
                        else
                            Navigate(new DeliveryInfoPage());
                        break;
                    default:
                        // Unknown keys, including null, show a message built from the
                        // PageNotFoundMessage and ApplicationName resources, and no page changes.
                        await dialogService.ShowMessage(this.settingsService.GetResource("PageNotFoundMessage"), this.settingsService.GetResource("ApplicationName"));
                        break;
                }
            }
            else
            {
                // Only a flag is set here; the requested key stays in CurrentPageKey.
                App.PendingNavigation = true;
            }
        }

        #endregion Metodos Publicos

        #region Metodos Privados

        /// <summary>
        /// Pushes onto App.ModalNavigator, so OpenModal must have created it first. The push is not
        /// awaited.
        /// </summary>
        private static void NavigateInModal<T>(T page) where T : Page
        {
            NavigationPage.SetHasNavigationBar(page, true);
            NavigationPage.SetHasBackButton(page, true);
            NavigationPage.SetBackButtonTitle(page, "Atrás");
            App.ModalNavigator.PushAsync(page);
        }

        /// <summary>
        /// Wraps the page in a new NavigationPage, stores it as App.ModalNavigator, styles it from
        /// the app resources and presents it modally over App.Navigator. A second call replaces the
        /// stored reference.
        /// </summary>
        private void OpenModal(Page page)
        {
            App.ModalNavigator = new NavigationPage(page);
            App.ModalNavigator.BarBackgroundColor = (Color)Application.Current.Resources["NavigationBarColor"];
            App.ModalNavigator.BarTextColor = (Color)Application.Current.Resources["NavigationBarTextColor"];
            App.Navigator.Navigation.PushModalAsync(App.ModalNavigator);
        }

        /// <summary>
        /// Dismisses the topmost modal with animation; the call is not awaited.
        /// </summary>
        private void CloseModal()
        {
            App.Navigator.Navigation.PopModalAsync(true);
        }

        /// <summary>
        /// By default the navigation bar and back button stay visible, and the back button text is
        /// always "Atrás". PushAsync is not awaited, so this returns before the page is shown.
        /// </summary>
        private void Navigate<T>(T page, bool hideBack = false, bool hideNavigationBar = false) where T : Page
        {
            if (hideNavigationBar)
                NavigationPage.SetHasNavigationBar(page, false);
            if (hideBack)
                NavigationPage.SetHasBackButton(page, false);
            NavigationPage.SetBackButtonTitle(page, "Atrás");

            App.Navigator.PushAsync(page);
        }

        /// <summary>
        /// Maps a root key to a new root page, and "HideMenu" to closing the side menu; "Main" uses
        /// MainNavigatorPage directly and does not replace App.Navigator.
        /// </summary>
        private async void SetMainPage(string pageName)
        {
            switch (pageName)
            {
                case "Main":
                    Application.Current.MainPage = new MainNavigatorPage(new MainHubPage());
                    break;

                case "Login":
                    this.SetMainPage(new LoginPage());
                    break;

                case "Welcome":
                    this.SetMainPage(new WelcomePage());
                    break;

                case "WelcomeMelrania":
                    this.SetMainPage(new WelcomeMelraniaPage());
                    break;

                case "HideMenu":
                    ((FlyoutPage)Application.Current.MainPage).IsPresented = false;
                    break;

                default:
                    await dialogService.ShowMessage(this.settingsService.GetResource("PageNotFoundMessage"), this.settingsService.GetResource("ApplicationName"));
                    break;
            }
        }

        /// <summary>
        /// The navigation bar is hidden unless showNavigationBar is true. App.Navigator is assigned
        /// before MainPage, so later Navigate calls push onto this new stack. The bar colours come
        /// from the NavigationBarColor and NavigationBarTextColor resources.
        /// </summary>
        private void SetMainPage(Page page, bool showNavigationBar = false)
        {
            App.Navigator = new NavigationPage(page);
            NavigationPage.SetHasNavigationBar(page, showNavigationBar);
            NavigationPage.SetBackButtonTitle(page, "Atrás");
            Application.Current.MainPage = App.Navigator;

            App.Navigator.BarBackgroundColor = (Color)Application.Current.Resources["NavigationBarColor"];
            App.Navigator.BarTextColor = (Color)Application.Current.Resources["NavigationBarTextColor"];
        }

        private void GoBackInModal()
        {
            // Pops the top page of the modal stack; the call is not awaited.
            App.ModalNavigator.PopAsync();
        }

        /// <summary>
        /// Only waits. Task.Delay throws ArgumentOutOfRangeException for negative values other than
        /// -1.
        /// </summary>
        public async Task Sleep(int miliseconds)
        {
            await Task.Delay(miliseconds);
        }

        #endregion Metodos Privados
    }
}

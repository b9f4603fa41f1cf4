/*
 * Builds an Autofac container holding the page view models and the app services, and installs it
 * as the global CommonServiceLocator provider. Construction must come first, because every
 * property resolves through ServiceLocator.Current on each read. Most registrations are single
 * instances, so repeated reads return the same object. The platform services are fetched from the
 * Xamarin DependencyService once, at construction, and stored as fixed instances. The container
 * then builds the rest, supplying their constructor dependencies from these registrations.
 */
using Autofac;
using DalviDex.Cross.Services;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Resources;
using DalviDex.Logic.Services;
using DalviDex.Logic.ViewModels.Pages;
using DalviDex.Logic.ViewModels.Views;
using DalviDex.Shared.Services;
using DalviDex.Shared.Services.Contracts;
using Xamarin.Forms;
using IDialogService = DalviDex.Shared.Services.Contracts.IDialogService;

namespace DalviDex.Cross.Infrastructure
{
    using CommonServiceLocator;
    /// <summary>
    /// Exposes each view model and a few services as a property, so that callers that hold only
    /// this object can reach them without touching the container.
    /// </summary>
    public class InstanceLocator
    {
        /// <summary>
        /// Created once per InstanceLocator and returned as it is by the Resources property below,
        /// without going through the container.
        /// </summary>
        private  LocalizedStrings resources;
        /// <summary>
        /// Created and exposed in the same way as resources.
        /// </summary>
        private LocalConfigurations configurations;
        /// <summary>
        /// Registration happens in the constructor, so no property can be read before the locator
        /// provider has been set.
        /// </summary>
        public InstanceLocator()
        {
            RegisterInstances();
        }
        private void RegisterInstances()
        {
            // Both objects are built before the container and are never registered in it, so
            // container-built types cannot receive them by injection.
            resources = new LocalizedStrings();
            configurations = new LocalConfigurations();
            // Every registration must be added before Build is called below; anything registered
            // after that would not be in the container.
            var builder = new ContainerBuilder();
            #region ViewModels

            #region ViewModel Pages

            // These three have no SingleInstance, so Autofac's default gives a fresh view model,
            // with fresh state, each time LoginPage, SignUpPage or WelcomePage is read.
            builder.RegisterType<LoginPageViewModel>().As<ILoginPageViewModel>();
            builder.RegisterType<SignUpPageViewModel>().As<ISignUpPageViewModel>();
            builder.RegisterType<WelcomePageViewModel>().As<IWelcomePageViewModel>();
            // SingleInstance keeps one view model for the container's lifetime, so each page keeps
            // its state between reads of its property.
            builder.RegisterType<LoaderPageViewModel>().As<ILoaderPageViewModel>().SingleInstance();
            builder.RegisterType<ForgotPasswordViewModel>().As<IForgotPasswordViewModel>().SingleInstance();
            builder.RegisterType<UpdateUserProfileViewModel>().As<IUpdateUserProfileViewModel>().SingleInstance();
            builder.RegisterType<PromotionsPageViewModel>().As<IPromotionsPageViewModel>().SingleInstance();
            builder.RegisterType<TermsPageViewModel>().As<ITermsPageViewModel>().SingleInstance();
            builder.RegisterType<DeliveryInfoPageViewModel>().As<IDeliveryInfoPageViewModel>().SingleInstance();
            builder.RegisterType<AlliancesPageViewModel>().As<IAlliancesPageViewModel>().SingleInstance();
            builder.RegisterType<PersonalCouponsPageViewModel>().As<IPersonalCouponsPageViewModel>().SingleInstance();
            builder.RegisterType<PointsPageViewModel>().As<IPointsPageViewModel>().SingleInstance();
            builder.RegisterType<ServiceClientPageViewModel>().As<IServiceClientPageViewModel>().SingleInstance();
            builder.RegisterType<SweepstakesPageViewModel>().As<ISweepstakesPageViewModel>().SingleInstance();
            builder.RegisterType<StoresPageViewModel>().As<IStoresPageViewModel>().SingleInstance();
            builder.RegisterType<SubMenuPageViewModel>().As<ISubMenuPageViewModel>().SingleInstance();
            builder.RegisterType<CollectiblesPageViewModel>().As<ICollectiblesPageViewModel>().SingleInstance();
            builder.RegisterType<PointsCatalogPageViewModel>().As<IPointsCatalogPageViewModel>().SingleInstance();
            builder.RegisterType<RedemptionsPageViewModel>().As<IRedemptionsPageViewModel>().SingleInstance();
            builder.RegisterType<NotificationsPageViewModel>().As<INotificationsPageViewModel>().SingleInstance();
            builder.RegisterType<ShoppingListPageViewModel>().As<IShoppingListPageViewModel>().SingleInstance();
            builder.RegisterType<SearchStoresPageViewModel>().As<ISearchStoresPageViewModel>().SingleInstance();
            builder.RegisterType<PointTransfersPageViewModel>().As<IPointTransfersPageViewModel>().SingleInstance();
            builder.RegisterType<FavoritePromotionsPageViewModel>().As<IFavoritePromotionsPageViewModel>().SingleInstance();
            builder.RegisterType<RedemptionPageViewModel>().As<IRedemptionPageViewModel>().SingleInstance();
            builder.RegisterType<SegmentsPageViewModel>().As<ISegmentsPageViewModel>().SingleInstance();
            builder.RegisterType<ContentTermsPageViewModel>().As<IContentTermsPageViewModel>().SingleInstance();
            builder.RegisterType<NotificationsSettingsPageViewModel>().As<INotificationsSettingsPageViewModel>().SingleInstance();
            builder.RegisterType<MenuPageViewModel>().As<IMenuPageViewModel>().SingleInstance();
            // Each DependencyService.Get runs once, here, so the platform implementations must
            // already be registered before this constructor runs. Autofac registers each instance
            // under the interface type it was fetched with and returns that same object for the
            // container's whole lifetime.
            builder.RegisterInstance(DependencyService.Get<IDiffieHellmanService>());
            builder.RegisterInstance(DependencyService.Get<IFileService>());
            builder.RegisterInstance(DependencyService.Get<INotificationsService>());
            builder.RegisterInstance(DependencyService.Get<IPhoneService>());
            builder.RegisterInstance(DependencyService.Get<ISocialService>());
            builder.RegisterInstance(DependencyService.Get<IHttpClientService>());
            builder.RegisterInstance(DependencyService.Get<IBarcodeService>());
            builder.RegisterInstance(DependencyService.Get<ICalendarService>());
            builder.RegisterInstance(DependencyService.Get<IDbConnectionService>());
            // These shared services are built lazily by Autofac on first resolution, with their
            // constructor arguments taken from the registrations above, and then kept as single
            // instances.
            builder.RegisterType<MetricsManagerService>().As<IMetricsManagerService>().SingleInstance();
            builder.RegisterType<GeolocatorService>().As<IGeolocatorService>().SingleInstance();
            builder.RegisterType<LocalDataService>().As<ILocalDataService>().SingleInstance();
            builder.RegisterType<NavigationService>().As<ILocalNavigationService>().SingleInstance();
            builder.RegisterType<NetworkService>().As<INetworkService>().SingleInstance();
            builder.RegisterType<DialogService>().As<IDialogService>().SingleInstance();
            builder.RegisterType<JsonService>().As<IJsonService>().SingleInstance();
            builder.RegisterType<SecurityService>().As<ISecurityService>().SingleInstance();
            builder.RegisterType<RestClientService>().As<IRestClientService>().SingleInstance();
            builder.RegisterType<ApiService>().As<IApiService>().SingleInstance();
            builder.RegisterType<SettingsService>().As<ISettingsService>().SingleInstance();
            builder.RegisterType<CryptographyService>().As<ICryptographyService>().SingleInstance();
            builder.RegisterType<MetricsCollectorService>().As<IMetricsCollectorService>().SingleInstance();
            #endregion
            #endregion
            // After Build, the registrations are fixed; the container lives only inside the
            // provider lambda below.
            var container = builder.Build();
            // This replaces the process-wide provider. Creating a second InstanceLocator therefore
            // switches every ServiceLocator.Current call to a new container, whose single
            // instances are new objects.
            ServiceLocator.SetLocatorProvider(() => new Autofac.Extras.CommonServiceLocator.AutofacServiceLocator(container));
        }

        /// <summary>
        /// Each property is a lookup on every read, not a cached field. Whether the same object
        /// comes back depends on the registration: here it is always the one loader view model.
        /// </summary>
        public ILoaderPageViewModel LoaderPage => ServiceLocator.Current.GetInstance<ILoaderPageViewModel>();

        public ISegmentsPageViewModel SegmentsPage => ServiceLocator.Current.GetInstance<ISegmentsPageViewModel>();

        /// <summary>
        /// This returns a new LoginPageViewModel on each read, because its registration is not
        /// SingleInstance.
        /// </summary>
        public ILoginPageViewModel LoginPage => ServiceLocator.Current.GetInstance<ILoginPageViewModel>();

        public IMenuPageViewModel MenuPage => ServiceLocator.Current.GetInstance<IMenuPageViewModel>();

        public IForgotPasswordViewModel RecoverPasswordPage => ServiceLocator.Current.GetInstance<IForgotPasswordViewModel>();

        public ISignUpPageViewModel SignUpPage => ServiceLocator.Current.GetInstance<ISignUpPageViewModel>();

        public IPromotionsPageViewModel PromotionsPage => ServiceLocator.Current.GetInstance<IPromotionsPageViewModel>();

        public IWelcomePageViewModel WelcomePage => ServiceLocator.Current.GetInstance<IWelcomePageViewModel>();

        public ITermsPageViewModel TermsPage => ServiceLocator.Current.GetInstance<ITermsPageViewModel>();

        public IDeliveryInfoPageViewModel DeliveryInfoPage => ServiceLocator.Current.GetInstance<IDeliveryInfoPageViewModel>();
         
        public IAlliancesPageViewModel AlliancesPage => ServiceLocator.Current.GetInstance<IAlliancesPageViewModel>();
	    
	    public IRedemptionPageViewModel RedemptionPage => ServiceLocator.Current.GetInstance<IRedemptionPageViewModel>();

	    public IPointsPageViewModel PointsPage => ServiceLocator.Current.GetInstance<IPointsPageViewModel>();

	    public IPointTransfersPageViewModel PointTransfersPage => ServiceLocator.Current.GetInstance<IPointTransfersPageViewModel>();

	    public IPersonalCouponsPageViewModel PersonalCouponsPage => ServiceLocator.Current.GetInstance<IPersonalCouponsPageViewModel>();

	    public ISweepstakesPageViewModel SweepstakesPage => ServiceLocator.Current.GetInstance<ISweepstakesPageViewModel>();

	    public IRedemptionsPageViewModel RedemptionsPage => ServiceLocator.Current.GetInstance<IRedemptionsPageViewModel>();

	    public IServiceClientPageViewModel ServiceClientPage => ServiceLocator.Current.GetInstance<IServiceClientPageViewModel>();

	    public IStoresPageViewModel StoresPage => ServiceLocator.Current.GetInstance<IStoresPageViewModel>();

	    public ISubMenuPageViewModel SubMenuPage => ServiceLocator.Current.GetInstance<ISubMenuPageViewModel>();

	    /// <summary>
	    /// Services are exposed in the same way as view models; SettingsService is a single
	    /// instance, so every reader shares it.
	    /// </summary>
	    public ISettingsService SettingsService => ServiceLocator.Current.GetInstance<ISettingsService>();

	    public IMetricsCollectorService MetricsCollectorService => ServiceLocator.Current.GetInstance<IMetricsCollectorService>();

	    /// <summary>
	    /// Returns the exact object DependencyService supplied at construction, not a
	    /// container-built one.
	    /// </summary>
	    public IBarcodeService BarcodeService => ServiceLocator.Current.GetInstance<IBarcodeService>();

	    public ICalendarService CalendarService => ServiceLocator.Current.GetInstance<ICalendarService>();

	    public IDialogService DialogService => ServiceLocator.Current.GetInstance<IDialogService>();

	    public ILocalNavigationService NavigationService => ServiceLocator.Current.GetInstance<ILocalNavigationService>();

	    public ICollectiblesPageViewModel CollectablesPage => ServiceLocator.Current.GetInstance<ICollectiblesPageViewModel>();

	    public IPointsCatalogPageViewModel PointsCatalogPage => ServiceLocator.Current.GetInstance<IPointsCatalogPageViewModel>(); 
	    
        public INotificationsPageViewModel NotificationsPage => ServiceLocator.Current.GetInstance<INotificationsPageViewModel>(); 
	    
        public INotificationsSettingsPageViewModel NotificationsSettingsPage => ServiceLocator.Current.GetInstance<INotificationsSettingsPageViewModel>();

	    public IShoppingListPageViewModel ShoppingListPage => ServiceLocator.Current.GetInstance<IShoppingListPageViewModel>();

	    public ISearchStoresPageViewModel SearchStoresPage => ServiceLocator.Current.GetInstance<ISearchStoresPageViewModel>();

	    public IFavoritePromotionsPageViewModel FavoritesPage => ServiceLocator.Current.GetInstance<IFavoritePromotionsPageViewModel>();

	    public IContentTermsPageViewModel ContentTermsPage => ServiceLocator.Current.GetInstance<IContentTermsPageViewModel>();

	    public IUpdateUserProfileViewModel UpdateUserProfile => ServiceLocator.Current.GetInstance<IUpdateUserProfileViewModel>();

	    /// <summary>
	    /// Reads the field set during construction, so every read gives the same LocalizedStrings
	    /// object for this locator.
	    /// </summary>
	    public LocalizedStrings Resources => resources;

	    /// <summary>
	    /// Likewise, this returns the LocalConfigurations created in RegisterInstances, not a
	    /// container-resolved instance.
	    /// </summary>
	    public LocalConfigurations Configurations => configurations;
	}
}

namespace DalviDex.Logic.ViewModels.Pages
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using GalaSoft.MvvmLight;

    using DalviDex.Logic.Contracts.Services;
    using DalviDex.Logic.Contracts.ViewModels;
    using DalviDex.Logic.Enumerations;
    using DalviDex.Logic.Helpers;
    using DalviDex.Logic.Models;
    using DalviDex.Logic.ViewModels.Domain;
    using DalviDex.Shared.Services.Contracts;
    #endregion

    /// <summary>
    /// View model for the stores near the user and the store detail.
    /// </summary>
    public class StoresPageViewModel : ViewModelBase, IStoresPageViewModel
    {
        #region Fiels

        /// <summary>
        /// The navigation service
        /// </summary>
        private ILocalNavigationService navigationService;

        /// <summary>
        /// The settings service
        /// </summary>
        private ISettingsService settingsService;

        /// <summary>
        /// The dialog service
        /// </summary>
        private IDialogService dialogService;

        /// <summary>
        /// The API service
        /// </summary>
        private IApiService apiService;

        /// <summary>
        /// The geolocator service
        /// </summary>
        private IGeolocatorService geolocatorService;

        /// <summary>
        /// The menu page view model
        /// </summary>
        private IMenuPageViewModel menuPage;

        /// <summary>
        /// The search stores page view model
        /// </summary>
        private ISearchStoresPageViewModel searchStoresPage;

        /// <summary>
        /// The metrics collector service
        /// </summary>
        private IMetricsCollectorService metricsCollectorService;

        /// <summary>
        /// The selected store
        /// </summary>
        private StoreViewModel selectedStore;

        /// <summary>
        /// All the stores near the user
        /// </summary>
        private List<StoreViewModel> allStores;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StoresPageViewModel" /> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="settingsService">The settings service.</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="apiService">The API service.</param>
        /// <param name="geolocatorService">The geolocator service.</param>
        /// <param name="menuPage">The menu page.</param>
        /// <param name="searchStoresPage">The search stores page.</param>
        /// <param name="metricsCollectorService">The metrics collector service.</param>
        public StoresPageViewModel(ILocalNavigationService navigationService, ISettingsService settingsService, IDialogService dialogService, IApiService apiService, IGeolocatorService geolocatorService, IMenuPageViewModel menuPage, ISearchStoresPageViewModel searchStoresPage, IMetricsCollectorService metricsCollectorService)
        {
            this.navigationService = navigationService;
            this.settingsService = settingsService;
            this.dialogService = dialogService;
            this.apiService = apiService;
            this.geolocatorService = geolocatorService;
            this.menuPage = menuPage;
            this.searchStoresPage = searchStoresPage;
            this.metricsCollectorService = metricsCollectorService;
            this.AllStores = new List<StoreViewModel>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the selected store; the store detail page shows it.
        /// </summary>
        public StoreViewModel SelectedStore
        {
            get { return this.selectedStore; }
            set { this.Set(ref this.selectedStore, value); }
        }

        /// <summary>
        /// Gets or sets all the stores near the user.
        /// </summary>
        public List<StoreViewModel> AllStores
        {
            get { return this.allStores; }
            set { this.Set(ref this.allStores, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the stores near the user: near the device position, or else near the user's city.
        /// Without either the user is sent to choose a city, and comes back here after saving it.
        /// </summary>
        public async Task LoadStores()
        {
            try
            {
                this.dialogService.ShowProgress();

                LocationViewModel location = null;

                if (this.geolocatorService.IsGeolocationAvailable && this.geolocatorService.IsGeolocationEnabled)
                {
                    var position = await this.geolocatorService.GetPositionAsync(10000, null, false);
                    if (position != null)
                    {
                        location = new LocationViewModel { Latitude = position.Latitude, Longitude = position.Longitude };
                    }
                }

                if (location == null && this.menuPage.User.CurrentLocation != null && this.menuPage.User.CurrentLocation.Id > 0)
                {
                    location = this.menuPage.User.CurrentLocation;
                }

                if (location == null)
                {
                    this.menuPage.CityContext = SelectCityContext.StorePage;
                    this.navigationService.NavigateTo("LocationSettings");
                    return;
                }

                var response = await this.apiService.GetStores(new SearchParameters { Latitude = location.Latitude, Longitude = location.Longitude });

                if (response.Result != null && response.Result.HasErrors)
                {
                    await this.dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, this.settingsService), this.settingsService.GetResource("ApplicationName"));
                    return;
                }

                var stores = new List<StoreViewModel>();
                ViewModelHelper.SetStores(stores, response.Stores);
                this.AllStores = stores;

                // The search page measures distances from this point and shows these stores too.
                this.searchStoresPage.AllStores = this.AllStores;
                this.searchStoresPage.CurrentLocation = location;

                this.metricsCollectorService.TrackEvent(Metric.StoresPage, "ClientId", this.menuPage.User.Id);
            }
            catch
            {
                await this.dialogService.ShowMessage(this.settingsService.GetResource("UnexpectedErrorMessage"), this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Records the detail of the selected store.
        /// </summary>
        public void MetricsStoreDetail()
        {
            Dictionary<string, string> parametersDictionary = new Dictionary<string, string>();
            parametersDictionary.Add("ClientId", this.menuPage.User.Id);
            parametersDictionary.Add("ContentId", this.SelectedStore.Id.ToString());
            this.metricsCollectorService.TrackEvent(Metric.StoreDetail, parametersDictionary);
        }

        #endregion
    }
}

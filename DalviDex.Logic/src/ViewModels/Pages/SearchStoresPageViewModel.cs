namespace DalviDex.Logic.ViewModels.Pages
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows.Input;

    using GalaSoft.MvvmLight.Command;

    using DalviDex.Logic.Contracts.Services;
    using DalviDex.Logic.Contracts.ViewModels;
    using DalviDex.Logic.Enumerations;
    using DalviDex.Logic.Helpers;
    using DalviDex.Logic.Models;
    using DalviDex.Logic.ViewModels.Domain;
    using DalviDex.Shared.Infrastructure.Validation;
    using DalviDex.Shared.Services.Contracts;
    #endregion

    /// <summary>
    /// View model for store search screen.
    /// </summary>
    public class SearchStoresPageViewModel : ValidationBase, ISearchStoresPageViewModel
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
        /// The menu page view model
        /// </summary>
        private IMenuPageViewModel menuPage;

        /// <summary>
        /// The metrics collector service
        /// </summary>
        private IMetricsCollectorService metricsCollectorService;

        /// <summary>
        /// The distance value
        /// </summary>
        private int distance;

        /// <summary>
        /// The selected type
        /// </summary>
        private SearchTypeViewModel selectedType;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchStoresPageViewModel" /> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="settingsService">The settings service.</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="apiService">The API service.</param>
        /// <param name="menuPage">The menu page.</param>
        /// <param name="metricsCollectorService">The metrics collector service.</param>
        public SearchStoresPageViewModel(ILocalNavigationService navigationService, ISettingsService settingsService, IDialogService dialogService, IApiService apiService, IMenuPageViewModel menuPage, IMetricsCollectorService metricsCollectorService)
        {
            this.navigationService = navigationService;
            this.settingsService = settingsService;
            this.dialogService = dialogService;
            this.apiService = apiService;
            this.menuPage = menuPage;
            this.metricsCollectorService = metricsCollectorService;
            // The search types are built first so a selection list exists before the view binds to
            // it.
            this.LoadTypes();

            // Both collections must exist before Distance is assigned below, because the Distance
            // setter filters StoresResult into Stores.
            this.StoresResult = new List<StoreViewModel>();
            this.Stores = new ObservableCollection<StoreViewModel>();
            // Starts the radius at 2; CurrentLocation is still null here, so no filtering happens
            // yet.
            this.Distance = 2;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the schedule.
        /// </summary>
        public string Schedule { get; set; }

        /// <summary>
        /// Gets or sets the service.
        /// </summary>
        public string Service { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        public List<SearchTypeViewModel> Types { get; set; }

        /// <summary>
        /// Gets or sets all stores.
        /// </summary>
        public List<StoreViewModel> AllStores { get; set; }

        /// <summary>
        /// Gets or sets the stores result.
        /// </summary>
        public List<StoreViewModel> StoresResult { get; set; }

        /// <summary>
        /// Gets or sets the stores.
        /// </summary>
        public ObservableCollection<StoreViewModel> Stores { get; set; }

        /// <summary>
        /// Gets or sets the selected city.
        /// </summary>
        public LocationViewModel SelectedCity { get; set; }

        /// <summary>
        /// Gets or sets the current location.
        /// </summary>
        public LocationViewModel CurrentLocation { get; set; }

        /// <summary>
        /// Gets or sets the distance.
        /// </summary>
        public int Distance
        {
            get
            {
                return this.distance;
            }

            set
            {
                // The third argument false means no message is broadcast for this change.
                this.Set(ref this.distance, value, false);

                // Without a location there is no point to measure from, so Stores keeps its
                // previous contents until a city search sets CurrentLocation.
                if (this.CurrentLocation != null)
                {
                    // Refills Stores with the entries of StoresResult that lie within the new
                    // radius of the current point.
                    ViewModelHelper.CalculateStoresNearGeoPoint(this.CurrentLocation.Latitude, this.CurrentLocation.Longitude, value, this.StoresResult, this.Stores);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the selected.
        /// </summary>
        public SearchTypeViewModel SelectedType
        {
            get { return this.selectedType; }
            set { this.Set(ref this.selectedType, value, false); }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Gets the search command.
        /// </summary>
        public ICommand SearchCommand
        {
            // A new command is created on every read, so the view gets a fresh instance each time
            // it binds.
            get { return new RelayCommand(this.Search); }
        }

        /// <summary>
        /// Searches this instance.
        /// </summary>
        private async void Search()
        {
            // Validation runs first so a service search with an empty text never reaches the API.
            this.Validate();

            if (this.IsValid)
            {
                try
                {
                    this.dialogService.ShowProgress();
                    // Cleared before the request so an error or failure leaves no results from an
                    // earlier search.
                    this.StoresResult.Clear();

                    ParametersSearchStores parameters = new ParametersSearchStores();
                    Dictionary<string, string> parametersDictionary = new Dictionary<string, string>();

                    // SelectedType must be set before searching; a null selection throws here and
                    // ends in the generic error message.
                    switch (this.SelectedType.Type)
                    {
                        case SearchType.City:
                            parameters.IdCity = this.SelectedCity.Id;
                            // Only a city search sets CurrentLocation, so a service search keeps
                            // the point of the last city search for distance filtering.
                            this.CurrentLocation = this.SelectedCity;

                            // Assumes the menu page already holds a signed-in user; a null user
                            // throws and shows the generic error.
                            parametersDictionary.Add("ClientId", this.menuPage.User.Id);
                            parametersDictionary.Add("City", this.SelectedCity.Id.ToString());
                            this.metricsCollectorService.TrackEvent(Metric.SearchStoresByCity, parametersDictionary);
                            break;

                        case SearchType.Service:
                            parameters.Services = this.Service;

                            parametersDictionary.Add("ClientId", this.menuPage.User.Id);
                            parametersDictionary.Add("Service", this.Service);
                            this.metricsCollectorService.TrackEvent(Metric.SearchStoresByService, parametersDictionary);
                            break;
                    }

                    var response = await this.apiService.SearchStores(parameters);

                    // A server-side error is shown to the user and the method returns without
                    // navigating; the finally block still hides the progress indicator.
                    if (response.Result != null && response.Result.HasErrors)
                    {
                        await this.dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, this.settingsService), this.settingsService.GetResource("ApplicationName"));
                        return;
                    }

                    // Results fill StoresResult, not Stores; the result page sees them through the
                    // distance filter.
                    ViewModelHelper.SetStores(this.StoresResult, response.Stores);

                    this.navigationService.NavigateTo("SearchStoresResult");
                }
                catch
                {
                    await this.dialogService.ShowMessage(this.settingsService.GetResource("UnexpectedErrorMessage"), this.settingsService.GetResource("ApplicationName"));
                }
                finally
                {
                    // Runs on every path, including the early return for server errors, so the
                    // progress indicator is never left showing.
                    this.dialogService.HideProgress();
                }
            }
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Loads the type of the search.
        /// </summary>
        private void LoadTypes()
        {
            this.Types = new List<SearchTypeViewModel>();
            // The display names are fixed in the code and not read from resources.
            this.Types.Add(new SearchTypeViewModel { Name = "Ciudad", Type = SearchType.City });
            this.Types.Add(new SearchTypeViewModel { Name = "Servicio", Type = SearchType.Service });
        }

        /// <summary>
        /// Validates the self instance.
        /// </summary>
        protected override void ValidateSelf()
        {
            // Only the service search has a rule; a city search adds no validation errors here, so
            // an empty SelectedCity is not caught.
            switch (this.SelectedType?.Type)
            {
                case SearchType.Service:
                    if (string.IsNullOrEmpty(this.Service))
                    {
                        ValidationErrors["Service"] = this.settingsService.GetResource("SearchTypeText");
                    }

                    break;
            }
        }
        #endregion
    }
}

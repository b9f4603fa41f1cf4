/*
 * Builds the side menu and handles points, city choice and logout for the signed-in or anonymous
 * user. The constructor creates User and fills the menu lists from local data; which lists are
 * built depends on User.IsAnonymous. Cities must be filled by LoadCities before GetNearestCityUser
 * looks for the nearest one, and SelectedCity must be set before SaveCity runs. CityContext
 * decides where the app navigates after a city is chosen, and it is reset to None once that
 * navigation happens. Each city change also swaps a "City_{id}" notification tag: the old city's
 * tag is removed, the new one is added, and notifications are registered again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Enumerations;
using DalviDex.Logic.Helpers;
using DalviDex.Logic.Models;
using DalviDex.Logic.Models.Responses;
using DalviDex.Logic.ViewModels.Domain;
using DalviDex.Logic.ViewModels.Views;
using DalviDex.Shared.Services.Contracts;
using CommonServiceLocator;

namespace DalviDex.Logic.ViewModels.Pages
{
    public class MenuPageViewModel : ViewModelBase, IMenuPageViewModel
    {
        #region Attributes

        /// <summary>
        /// These services are injected through the constructor and kept for the life of the view
        /// model. notificationsSettingsPage is used only to add and remove city tags and to
        /// register again.
        /// </summary>
        private ILocalNavigationService navigationService;
        private IDialogService dialogService;
        private ISettingsService settingsService;
        private IFileService fileService;
        private ILocalDataService localDataService;
        private IMetricsCollectorService metricsCollectorService;
        private INotificationsService notificationsService;
        private IApiService apiService;
        private IGeolocatorService geolocatorService;
        private INotificationsSettingsPageViewModel notificationsSettingsPage;
        private IPhoneService phoneService;

        /// <summary>
        /// GetUserPoints sets this to true on an API error or an exception, and to false only after
        /// the balance has been copied into User. PointsCatalogPageViewModel reads it to decide
        /// whether to show a balance of zero.
        /// </summary>
        private bool hasPointsError;
        /// <summary>
        /// SaveCity reads this field directly as well as through SelectedCity, so both always give
        /// the same city.
        /// </summary>
        private LocationViewModel selectedCity;
        #endregion

        #region Contructors

        /// <summary>
        /// MenuPage constructor
        /// </summary>
        /// <param name="navigationService"></param>
        /// <param name="localDataService"></param>
        /// <param name="dialogService"></param>
        /// <param name="settingsService"></param>
        /// <param name="metricsCollectorService"></param>
        /// <param name="notificationsService"></param>
        /// <param name="fileService"></param>
        /// <param name="apiService"></param>
        /// <param name="geolocatorService"></param>
        /// <param name="notificationsSettingsPage"></param>
        /// <param name="phoneService"></param>
        public MenuPageViewModel(ILocalNavigationService navigationService, ILocalDataService localDataService, IDialogService dialogService, ISettingsService settingsService, IMetricsCollectorService metricsCollectorService, INotificationsService notificationsService, IFileService fileService, IApiService apiService, IGeolocatorService geolocatorService, INotificationsSettingsPageViewModel notificationsSettingsPage, IPhoneService phoneService)
        {
            this.navigationService = navigationService;
            this.localDataService = localDataService;
            this.notificationsService = notificationsService;
            this.dialogService = dialogService;
            this.settingsService = settingsService;
            this.fileService = fileService;
            this.metricsCollectorService = metricsCollectorService;
            this.apiService = apiService;
            this.geolocatorService = geolocatorService;
            this.notificationsSettingsPage = notificationsSettingsPage;
            this.phoneService = phoneService;

            // User must exist before the two loads below, because LoadMenuOptions reads
            // User.IsAnonymous and both loads pass User to SetMenuOptions.
            User = new UserViewModel(notificationsService, metricsCollectorService);
            Cities = new ObservableCollection<LocationViewModel>();
            // The profile view model receives this instance as one of its arguments.
            UpdateUserProfileView = new UpdateUserProfileViewModel(apiService, dialogService, settingsService, navigationService, localDataService, notificationsService, metricsCollectorService, phoneService, this, notificationsSettingsPage, fileService);

            // LoadMenuOptions is async void, but its try block has no await, so the options are
            // built before the constructor goes on. Only the error dialog in its catch block runs
            // without the caller waiting for it.
            LoadMenuOptions();
            LoadPointsOptions();
        }
        #endregion

        #region Properties

        /// <summary>
        /// UpdateUserProfileView
        /// </summary>
        public IUpdateUserProfileViewModel UpdateUserProfileView { get; set; }

        /// <summary>
        /// SessionStartTime
        /// </summary>
        public DateTime SessionStartTime { get; set; }

        /// <summary>
        /// CityContext
        /// </summary>
        public SelectCityContext CityContext { get; set; }

        /// <summary>
        /// User
        /// </summary>
        public UserViewModel User { get; set; }

        /// <summary>
        /// Options
        /// </summary>
        public ObservableCollection<MenuItemViewModel> Options { get; set; }

        /// <summary>
        /// PointsOptions
        /// </summary>
        public ObservableCollection<MenuItemViewModel> PointsOptions { get; set; }

        /// <summary>
        /// MyAccountMenuOptions
        /// </summary>
        public ObservableCollection<MenuItemViewModel> MyAccountMenuOptions { get; set; }

        /// <summary>
        /// AnonymousTutorialSteps
        /// </summary>
        public ObservableCollection<MenuItemViewModel> AnonymousTutorialSteps { get; set; }

        /// <summary>
        /// HasPointsError
        /// </summary>
        public bool HasPointsError
        {
            get
            {
                return hasPointsError;
            }
            set
            {
                // MvvmLight's Set raises PropertyChanged only when the new value differs from the
                // stored one.
                Set(ref hasPointsError, value);
            }
        }

        /// <summary>
        /// SelectedCity
        /// </summary>
        public LocationViewModel SelectedCity
        {
            get
            {
                return selectedCity;
            }
            set
            {
                Set(ref selectedCity, value);
            }
        }

        /// <summary>
        /// ShowClientType
        /// </summary>
        public bool ShowClientType
        {
            get
            {
                // This is an ordinal, case-sensitive comparison of the "SiteId" setting against a
                // fixed literal. There is no setter and no change notification.
                return settingsService.GetSetting("SiteId").Equals("melrania");
            }
        }

        /// <summary>
        /// Cities
        /// </summary>
        public ObservableCollection<LocationViewModel> Cities { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// ShowMenu
        /// </summary>
        public async void LoadMenuOptions()
        {
            // Any exception while reading or mapping the options is swallowed here and shown as a
            // menu-configuration dialog.
            try
            {
                var menuOptions = new List<MenuItem>();

                // A new collection is assigned instead of clearing the old one. The property has
                // no notifying setter, so the view only learns of it through the
                // RaisePropertyChanged calls at the end.
                Options = new ObservableCollection<MenuItemViewModel>();

                if (User.IsAnonymous)
                {
                    menuOptions = localDataService.GetUserAnonymusMenuOptions();
                }
                else
                {
                    menuOptions = localDataService.GetLoggedUserMenuOptions();
                }

                ViewModelHelper.SetMenuOptions(Options, menuOptions, User, null);

                // Only one of the two lists is rebuilt. When the anonymous branch runs,
                // MyAccountMenuOptions keeps its earlier instance, which is null if it was never
                // built, and Navigate still looks up items in it.
                if (User.IsAnonymous)
                {
                    AnonymousTutorialSteps = new ObservableCollection<MenuItemViewModel>();
                    var anonymousTutorialSteps = localDataService.GetAnonymousTutorialSteps();
                    ViewModelHelper.SetMenuOptions(AnonymousTutorialSteps, anonymousTutorialSteps, User, null);
                }
                else
                {
                    MyAccountMenuOptions = new ObservableCollection<MenuItemViewModel>();
                    var myAccountMenuOptions = localDataService.GetMyAccountMenuOptions();
                    // The stored PasswordWebsite value defaults to an empty string and is passed
                    // only to the account options.
                    var passwordWebsite = settingsService.GetStorageValue("PasswordWebsite", string.Empty);
                    ViewModelHelper.SetMenuOptions(MyAccountMenuOptions, myAccountMenuOptions, User, passwordWebsite);
                }

                // The event is raised for all three lists, even though only two were replaced.
                RaisePropertyChanged("Options");
                RaisePropertyChanged("AnonymousTutorialSteps");
                RaisePropertyChanged("MyAccountMenuOptions");
            }
            catch
            {
                await dialogService.ShowMessage(settingsService.GetResource("WrongMenuConfigurationMessage"), settingsService.GetResource("ApplicationName"));
            }
        }

        /// <summary>
        /// LoadPointsOptions
        /// </summary>
        public void LoadPointsOptions()
        {
            // There is no try block here, so an exception from the local data or the mapping goes
            // out to the caller, which is the constructor.
            var menuOptions = new List<MenuItem>();

            PointsOptions = new ObservableCollection<MenuItemViewModel>();

            menuOptions = localDataService.GetPointsMenuOptions();

            ViewModelHelper.SetMenuOptions(PointsOptions, menuOptions, User, null);
        }

        /// <summary>
        /// GetUserPoints
        /// </summary>
        /// <param name="showProgess">showProgess</param>
        public async Task GetUserPoints(bool showProgess = false)
        {
            // Progress is shown and hidden under the same flag. A call with false therefore never
            // hides a progress indicator that another caller is showing.
            try
            {
                if (showProgess)
                {
                    dialogService.ShowProgress();
                }

                // For anonymous users nothing is fetched and HasPointsError keeps its previous
                // value.
                if (!User.IsAnonymous)
                {
                    var response = await apiService.GetClientPoints();

                    // A null Result counts as success.
                    if (response.Result != null && response.Result.HasErrors)
                    {
                        // The flag is set before the dialog is awaited, so a caller that awaits
                        // this method, such as LoadPointCatalog, sees it.
                        HasPointsError = true;
                        await dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, settingsService), settingsService.GetResource("ApplicationName"));
                        // Returning inside the try block still runs the finally block, which hides
                        // the progress indicator.
                        return;
                    }

                    ViewModelHelper.SetUserPoints(User, response);
                    HasPointsError = false;
                }
            }
            catch
            {
                HasPointsError = true;
                await dialogService.ShowMessage(settingsService.GetResource("UserPointsNotAvailableMessage"), settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                if (showProgess)
                {
                    dialogService.HideProgress();
                }
            }
        }

        /// <summary>
        /// LoadCities
        /// </summary>
        /// <returns>Load cities from API</returns>
        public async Task LoadCities()
        {
            // Errors from the API call, and the exception thrown below, are not caught here.
            var response = await apiService.GetCities();

            if (response.Result != null && response.Result.HasErrors)
            {
                // Throws an exception with no message, which the callers catch.
                throw new Exception();
            }

            ViewModelHelper.SetCities(Cities, response.Cities);

            if (User != null)
            {
                // An IdCity of zero or less gives null. A positive id that is not in the list also
                // gives null through FirstOrDefault. For example, IdCity 7 with cities 3 and 7
                // selects city 7.
                User.CurrentLocation = User.IdCity > 0 ? Cities.Where(x => x.Id == User.IdCity).FirstOrDefault() : null;
            }
            
        }

        /// <summary>
        /// GetNearestCityUser
        /// </summary>
        public async void GetNearestCityUser()
        {
            // A device where geolocation is missing or turned off goes straight to
            // LocationSettings. A null position below is handled the same way.
            if (geolocatorService.IsGeolocationAvailable && geolocatorService.IsGeolocationEnabled)
            {
                var position = await geolocatorService.GetPositionAsync(10000, null, false);

                if (position != null)
                {
                    // The previous city's tag is removed before the nearest city's tag is added at
                    // the end of this branch.
                    if (User.CurrentLocation != null)
                    {
                        string tagName = String.Format("City_{0}", User.CurrentLocation.Id);
                        notificationsSettingsPage.RemoveTag(tagName);
                    }

                    // The search runs over Cities, so LoadCities must have filled the list before
                    // this call.
                    SelectedCity = ViewModelHelper.CalculateCityNearGeoPoint(position.Latitude, position.Longitude, Cities);

                    User.CurrentLocation = SelectedCity;
                    User.IdCity = SelectedCity.Id;

                    // The user is saved under the "User" key before any API call is made.
                    await fileService.SaveAsync("User", User);

                    // In the Reregistry and Login contexts, SaveCity also stores the city through
                    // the API. SaveCity is not awaited: it runs up to its first await, then the
                    // tag below is registered. When SaveCity resumes, it removes and re-adds that
                    // same City tag, because CurrentLocation already equals SelectedCity.
                    if (CityContext == SelectCityContext.Reregistry || CityContext == SelectCityContext.Login)
                    {
                        SaveCity();
                    }
                    else
                    {
                        // Any other context skips the API and goes straight to Main.
                        CityContext = SelectCityContext.None;
                        navigationService.NavigateTo("Main");
                    }

                    RegisterCityToNotifications(User.CurrentLocation.Id);
                }
                else
                {
                    navigationService.NavigateTo("LocationSettings");
                }
            }
            else
            {
                navigationService.NavigateTo("LocationSettings");
            }
        }

        /// <summary>
        /// MetricSessionApplication
        /// </summary>
        public void MetricSessionApplication()
        {
            var dictionary = new Dictionary<string, string>();
            // Dictionary.Add would throw on a repeated key, and each key is added once per call.
            dictionary.Add("ClientId", User.Id);
            // Whole seconds since SessionStartTime, taken by cutting the text at the first '.',
            // e.g. 125.78 gives "125".
            dictionary.Add("Duration", (DateTime.Now - SessionStartTime).TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.')[0]);
            // Both values are sent together as one ExecutionTime event.
            metricsCollectorService.TrackEvent(Metric.ExecutionTime, dictionary);
        }

        /// <summary>
        /// RegisterCityToNotifications
        /// </summary>
        /// <param name="id">id</param>
        void RegisterCityToNotifications(int id)
        {
            // The tag uses the same format that is used for removal, so id 12 gives "City_12".
            var tagName = String.Format("City_{0}", id);
            notificationsSettingsPage.AddTag(tagName);
            // Notifications are registered again after each tag is added, so the new tag set takes
            // effect.
            notificationsSettingsPage.RegisterNotifications();
        }

        #endregion

        #region Public

        /// <summary>
        /// NavigateCommand
        /// </summary>
        public ICommand NavigateCommand
        {
            get
            {
                // Each read of the property creates a new RelayCommand, but all of them wrap the
                // same Navigate method.
                return new RelayCommand<string>(Navigate);
            }
        }

        /// <summary>
        /// Navigate
        /// </summary>
        /// <param name="pageName">pageName</param>
        async void Navigate(string pageName)
        {
            if (pageName == "LocationSettings")
            {
                // Cities are loaded first, and then the method still falls through and navigates
                // to the same page. A failure while loading shows the generic error and does not
                // navigate.
                try
                {
                    await LoadCities();
                }
                catch
                {
                    await dialogService.ShowMessage(settingsService.GetResource("UnexpectedErrorMessage"), settingsService.GetResource("ApplicationName"));
                    return;
                }
            }
            else if (MyAccountMenuOptions != null)
            {
                // The first menu item whose PageName matches handles navigation through its own
                // command, and the fallback below is skipped.
                var menuItem = MyAccountMenuOptions.Where(m => m.PageName == pageName).FirstOrDefault();
                if (menuItem != null)
                {
                    menuItem.NavigateCommand.Execute(null);
                    return;
                }
            }

            // The fallback is reached for LocationSettings after its cities load, and for any page
            // with no matching account item.
            navigationService.NavigateTo(pageName);
        }

        /// <summary>
        /// RefreshUserPointsCommand
        /// </summary>
        public ICommand RefreshUserPointsCommand
        {
            get
            {
                return new RelayCommand(RefreshUserPoints);
            }
        }

        /// <summary>
        /// RefreshUserPoints
        /// </summary>
        async void RefreshUserPoints()
        {
            // The balance is refreshed with progress shown. Errors are already turned into dialogs
            // inside GetUserPoints.
            await GetUserPoints(true);
        }


        /// <summary>
        /// LogoutCommand
        /// </summary>
        public ICommand LogoutCommand
        {
            get
            {
                return new RelayCommand(Logout);
            }
        }

        /// <summary>
        /// Logout
        /// </summary>
        public async void Logout()
        {
            // There is no catch block, so exceptions leave this async void method. The finally
            // block also runs when the user cancels, so HideProgress is called even when
            // ShowProgress was not.
            try
            {
                // The result is true when the user confirms with the OK button.
                var shouldLogout = await dialogService.ShowMessage(settingsService.GetResource("LogoutAlertMessage"), settingsService.GetResource("ApplicationName"), settingsService.GetResource("OkeyButtonText"), settingsService.GetResource("CancelButtonText"), null);

                if (shouldLogout)
                {
                    dialogService.ShowProgress();

                    // Local tables, files and the stored "Tags" setting are removed before User is
                    // cleared.
                    await localDataService.DeleteTables();

                    await fileService.DeleteFiles();
                    
                    settingsService.Delete("Tags");

                    ViewModelHelper.Clear(User);

                    // LoadCities runs after User is cleared, so CurrentLocation resolves against
                    // the cleared IdCity. It runs before the menu is rebuilt with the anonymous
                    // options, which is rebuilt even when the cities cannot be loaded.
                    try
                    {
                        await LoadCities();
                    }
                    catch
                    {
                        await dialogService.ShowMessage(settingsService.GetResource("UnexpectedErrorMessage"), settingsService.GetResource("ApplicationName"));
                    }

                    // The menu is rebuilt from User after it has been cleared.
                    LoadMenuOptions();

                    // The promotions view model is resolved through the service locator at call
                    // time. Its general promotions are reloaded and awaited before the progress
                    // indicator is hidden.
                    var promotionPage = ServiceLocator.Current.GetInstance<IPromotionsPageViewModel>();
                    promotionPage.ReloadPromotion();
                    await promotionPage.GetGeneralPromotions(false);
                }
            }
            finally
            {
                dialogService.HideProgress();
            }
        }

        /// <summary>
        /// SaveCityCommand
        /// </summary>
        public ICommand SaveCityCommand
        {
            get
            {
                return new RelayCommand(SaveCity);
            }
        }

        /// <summary>
        /// SaveCity
        /// </summary>
        public async void SaveCity()
        {
            try
            {
                dialogService.ShowProgress();

                // SelectedCity must be set before this runs; it is read here for the API call.
                var response = await apiService.SaveCity(SelectedCity.Id);

                if (response.Result != null && response.Result.HasErrors)
                {
                    // On an API error the user and the tags are left unchanged.
                    await dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, settingsService), settingsService.GetResource("ApplicationName"));
                }
                else
                {
                    // The old city's tag is removed before the new city replaces CurrentLocation,
                    // because the tag name is built from CurrentLocation.Id.
                    if (User.CurrentLocation != null)
                    {
                        string tagName = String.Format("City_{0}", User.CurrentLocation.Id);
                        notificationsSettingsPage.RemoveTag(tagName);
                    }

                    User.IdCity = selectedCity.Id;
                    User.CurrentLocation = SelectedCity;

                    // The user is saved under the "User" key, the same key GetNearestCityUser
                    // uses.
                    await fileService.SaveAsync("User", User);

                    RegisterCityToNotifications(User.CurrentLocation.Id);
                }

                // Navigation happens whether the save succeeded or failed. The store page returns
                // to where it came from and loads its stores again; every other context goes to
                // Main. The context is reset in both cases.
                if (CityContext == SelectCityContext.StorePage)
                {
                    CityContext = SelectCityContext.None;
                    navigationService.GoBack();
                    // LoadStores is awaited inside the try block, so its failure shows the generic
                    // error dialog after going back.
                    await ServiceLocator.Current.GetInstance<IStoresPageViewModel>().LoadStores();
                }
                else
                {
                    CityContext = SelectCityContext.None;
                    navigationService.NavigateTo("Main");
                }
            }
            catch
            {
                await dialogService.ShowMessage(settingsService.GetResource("UnexpectedErrorMessage"), settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                dialogService.HideProgress();
            }
        }
        #endregion
    }
}

// ************************************************************************************************
// ************************************************************************************************
// LoaderPageViewModel.cs
// ************************************************************************************************
// ************************************************************************************************

#region

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Enumerations;
using DalviDex.Logic.Helpers;
using DalviDex.Logic.Models;
using DalviDex.Logic.Models.Responses;
using DalviDex.Logic.ViewModels.Domain;
using DalviDex.Shared.Services.Contracts;
using CommonServiceLocator;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

#endregion

namespace DalviDex.Logic.ViewModels.Pages
{
    /// <summary>
    /// Runs the app start-up: it initializes local storage, stores server parameters, restores or
    /// builds the user, loads menu and promotions data, then routes to the main or welcome page.
    /// After that it registers push notifications and can open the content a notification points
    /// to. A failed start sets HasErrors so the page can offer RetryCommand.
    /// </summary>
    public class LoaderPageViewModel : ViewModelBase, ILoaderPageViewModel
    {
        #region Attributes

        private readonly ILocalNavigationService navigationService;
        private readonly IFileService fileService;
        private readonly IDialogService dialogService;
        private readonly ISettingsService settingsService;
        private readonly ICryptographyService cryptographyService;
        private readonly ILocalDataService localDataService;
        private readonly IApiService apiService;
        private readonly IMetricsCollectorService metricsCollectorService;
        /// <summary>
        /// Not readonly, because InitializeData resolves it again from the service locator.
        /// </summary>
        private IMenuPageViewModel menuPage;
        private INotificationsSettingsPageViewModel notificationsSettingsPage;

        /// <summary>
        /// Reset at the start of each Start call and set when any start-up step throws.
        /// </summary>
        private bool hasErrors; 
        #endregion

        #region Properties

        /// <summary>
        /// Read from settings on each access. It decides which welcome page a first run shows.
        /// </summary>
        public Brand Brand
        {
            get
            {
                // Any SiteId other than "melrania" is treated as Zalvenex.
                return this.settingsService.GetSetting("SiteId").Equals("melrania") ?
                                                  Brand.Melrania :
                                                  Brand.Zalvenex;
            }
        }

        /// <summary>
        /// Set raises PropertyChanged only when the value actually changes.
        /// </summary>
        public bool HasErrors
        {
            get { return this.hasErrors; }
            set
            {
                Set(ref this.hasErrors, value);
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Every dependency comes from ServiceLocator, so all these services must be registered
        /// before this view model is created.
        /// </summary>
        public LoaderPageViewModel()
        {
            this.navigationService = ServiceLocator.Current.GetInstance<ILocalNavigationService>();
            this.fileService = ServiceLocator.Current.GetInstance<IFileService>();
            this.dialogService = ServiceLocator.Current.GetInstance<IDialogService>();
            this.settingsService = ServiceLocator.Current.GetInstance<ISettingsService>();
            this.cryptographyService = ServiceLocator.Current.GetInstance<ICryptographyService>();
            this.localDataService = ServiceLocator.Current.GetInstance<ILocalDataService>();
            this.apiService = ServiceLocator.Current.GetInstance<IApiService>();
            this.metricsCollectorService = ServiceLocator.Current.GetInstance<IMetricsCollectorService>();
            this.notificationsSettingsPage = ServiceLocator.Current.GetInstance<INotificationsSettingsPageViewModel>();
            this.menuPage = ServiceLocator.Current.GetInstance<IMenuPageViewModel>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The order matters. Local data is initialized first, and InitializeParameters throws on
        /// an API error, which sends control straight to the catch. The three ids are optional and
        /// are passed only when start-up comes from a notification.
        /// </summary>
        public async Task Start(string idContentType = null, string idContent = null, string idLocation = null)
        {
            try
            {
                this.HasErrors = false;
                await this.localDataService.Initialize();
                await this.InitializeParameters();

                var existUserFile = await this.fileService.FileExists("User");

                if (existUserFile)
                {
                    // The saved user file is applied to menuPage.User through CloneUser, after
                    // InitializeParameters has already filled that user from the server response.
                    var userFile = await this.fileService.LoadAsync<UserViewModel>("User");
                    ViewModelHelper.CloneUser(this.menuPage.User, userFile);
                    await this.InitializeData();
                    this.notificationsSettingsPage.HasNotificationsEnabled = this.menuPage.User.HasNotificationsEnabled;
                    // Progress is shown before navigating to Main. The finally block hides it once
                    // the rest of Start has run.
                    this.dialogService.ShowProgress();
                    this.navigationService.NavigateTo("Main");
                }
                else
                {
                    await this.InitializeData();

                    // With no stored flag the default is false, so a first run goes to a welcome
                    // page.
                    if (this.settingsService.GetStorageValue<bool>("WasTutorialPresented", false))
                    {
                        this.dialogService.ShowProgress();
                        this.navigationService.NavigateTo("Main");
                    }
                    else
                    {
                        // Brand returns only Zalvenex or Melrania, so one of these cases always
                        // matches.
                        switch (Brand)
                        {
                            case Brand.Zalvenex:
                                this.navigationService.NavigateTo("Welcome");
                                break;
                            case Brand.Melrania:
                                this.navigationService.NavigateTo("WelcomeMelrania");
                                break;
                        }
                    }
                }

                // The user's choice as the server keeps it (InitializeParameters), for the user or
                // this device.
                notificationsSettingsPage.HasNotificationsEnabled = menuPage.User.HasNotificationsEnabled;
                // The tag is the numeric document type and the document number joined by an
                // underscore; for example, type 1 with number 123 gives "1_123". It is added
                // before RegisterNotifications is called.
                notificationsSettingsPage.AddTag(string.Format("{0}_{1}", (int)menuPage.User.DocumentType, menuPage.User.DocumentNumber));
                notificationsSettingsPage.RegisterNotifications();
                // Runs last, after navigation and notification setup. It does nothing unless all
                // three ids are non-empty.
                this.OpenNotificationDetail(idContentType, idContent, idLocation);
            }
            catch (Exception ex)
            {
                // Catches any failure from the steps above, including InitializeParameters' thrown
                // Exception and bad notification ids.
                this.HasErrors = true;
                await this.dialogService.ShowMessage(this.settingsService.GetResource("UnexpectedErrorMessage"), this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        private async Task InitializeEncryption()
        {
            if (this.settingsService.GetStorageValue<bool>("FirstTime", true))
            {
                await this.apiService.SaveKey();
                this.settingsService.AddOrUpdateStorageValue<bool>("FirstTime", false);
            }
        }
        #endregion

        #region Command

        public ICommand RetryCommand
        {
            get
            {
                return new RelayCommand(Retry);
            }
        }

        /// <summary>
        /// Async void. It calls Start without ids, so a retry never reopens a notification's
        /// content.
        /// </summary>
        private async void Retry()
        {
            await Start();
        }

        /// <summary>
        /// Abre un detalle según el tipo de Promoción
        /// </summary>
        public void OpenNotificationDetail(string contentTypeId, string contentId, string locationId)
        {
            // All three ids must be non-empty. Non-numeric ids make Convert.ToInt32 throw a
            // FormatException; when called from Start, that lands in Start's catch.
            if (!string.IsNullOrEmpty(contentTypeId) && !string.IsNullOrEmpty(contentId) && !string.IsNullOrEmpty(locationId))
            {
                double imageHeight;
                var contentType = (ContentType)Convert.ToInt32(contentTypeId);
                var notificationType = (NotificationType)Convert.ToInt32(locationId);

                // Carousel and promotion-list locations use 165. Every other location, including
                // values with no named case, falls to default and uses 260.
                switch (notificationType)
                {
                    case NotificationType.Carousel:
                    case NotificationType.GeneralPromotionsList:
                    case NotificationType.SegmentedPromotionsList:
                        imageHeight = 165;
                        break;
                    case NotificationType.AlliancesList:
                    case NotificationType.CatalogList:
                    case NotificationType.CampaingsList:
                    default:
                        imageHeight = 260;
                        break;
                }

                var promotion = new ContentViewModel
                {
                    Type = contentType,
                    Id = contentId,
                    ImageHeight = imageHeight
                };

                // The command always receives "GeneralPromotionsList", whatever the notification's
                // location.
                promotion.ViewDetailsCommand.Execute("GeneralPromotionsList");
                var parameters = new Dictionary<string, string>
                {
                    { "ClientId", this.menuPage.User.Id },
                    { "ContentId", contentId },
                    { "ContentType", contentTypeId }
                };

                this.metricsCollectorService.TrackEvent(Metric.NotificationDetailOpen, parameters);
            }
        }

        #endregion
        /// <summary>
        /// Throws a bare Exception when the result reports errors, which Start's catch turns into
        /// HasErrors and a message. A null Result counts as success.
        /// </summary>
        private async Task InitializeParameters()
        {
            var response = await this.apiService.InitializeParameters();

            if (response.Result != null && response.Result.HasErrors)
            {
                throw new Exception();
            }

            this.settingsService.AddOrUpdateStorageValue<string>("TermsUrl", response.TermsUrl);
            this.settingsService.AddOrUpdateStorageValue<string>("PasswordWebsite", response.PasswordWebsite);
            this.settingsService.AddOrUpdateStorageValue<string>("SatisfactionPollUrl", response.SatisfactionPollUrl);
            this.settingsService.AddOrUpdateStorageValue<string>("ShoppingAppIOS", response.ShoppingAppIOS);
            this.settingsService.AddOrUpdateStorageValue<string>("ShoppingAppAndroid", response.ShoppingAppAndroid);
            this.settingsService.AddOrUpdateStorageValue<string>("AppStoreShoppingApp", response.AppStoreShoppingApp);
            this.settingsService.AddOrUpdateStorageValue<string>("GooglePlayShoppingApp", response.GooglePlayShoppingApp);
            // In Start this runs before InitializeData's LoadCities, so it uses whatever
            // menuPage.Cities holds at that point.
            ViewModelHelper.SetUser(this.menuPage.User, response, this.menuPage.Cities);
        }

        /// <summary>
        /// Resolves menuPage again, then loads menu options, points, cities and the general
        /// promotions, in that order, before Start navigates.
        /// </summary>
        private async Task InitializeData()
        {
            this.menuPage = ServiceLocator.Current.GetInstance<IMenuPageViewModel>();
            this.menuPage.LoadMenuOptions();
            await this.menuPage.GetUserPoints(false);
            await this.menuPage.LoadCities();
            var promotionsPage = ServiceLocator.Current.GetInstance<IPromotionsPageViewModel>();
            await promotionsPage.GetGeneralPromotions(true);
        }
    }
}

namespace DalviDex.Logic.ViewModels.Pages
{
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using DalviDex.Logic.Contracts.Services;
    using DalviDex.Logic.Contracts.ViewModels;
    using DalviDex.Logic.Enumerations;
    using DalviDex.Logic.Helpers;
    using DalviDex.Logic.ViewModels.Domain;
    using DalviDex.Shared.Services.Contracts;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Windows.Input;

    /// <summary>
    /// Defines the TermsPageViewModel class. The user accepts the terms and conditions here, after
    /// a login that asks for them or at the end of the sign up, which is then sent from here.
    /// </summary>
    public class TermsPageViewModel : ViewModelBase, ITermsPageViewModel
    {
        #region Attributes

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
        /// The security service
        /// </summary>
        private ISecurityService securityService;

        /// <summary>
        /// The file service
        /// </summary>
        private IFileService fileService;

        /// <summary>
        /// The menu page
        /// </summary>
        private IMenuPageViewModel menu;

        /// <summary>
        /// The notifications settings page
        /// </summary>
        private INotificationsSettingsPageViewModel notificationsSettingsPage;

        /// <summary>
        /// The metrics collector service
        /// </summary>
        private IMetricsCollectorService metricsCollectorService;

        private UserViewModel user;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the context: after a login or at the end of a sign up.
        /// </summary>
        public TermsContext Context { get; set; }

        /// <summary>
        /// Gets or sets the moment the sign up began.
        /// </summary>
        public DateTime RegisterSessionStartTime { get; set; }

        /// <summary>
        /// Gets or sets the moment the login began.
        /// </summary>
        public DateTime LoginSessionStartTime { get; set; }

        /// <summary>
        /// Gets or sets the user who accepts the terms.
        /// </summary>
        public UserViewModel User
        {
            get
            {
                return this.user;
            }

            set
            {
                this.Set(ref this.user, value);
            }
        }

        /// <summary>
        /// Gets or sets the login response, kept so the token is saved once the terms are accepted.
        /// </summary>
        public HttpResponseMessage HttpResponseToken { get; set; }

        /// <summary>
        /// Gets the address of the terms and conditions, received with the initial parameters.
        /// </summary>
        public string TermsUrl
        {
            get
            {
                return this.settingsService.GetStorageValue("TermsUrl", string.Empty);
            }
        }
        #endregion

        #region ViewModel

        /// <summary>
        /// Initializes a new instance of the <see cref="TermsPageViewModel" /> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="settingsService">The settings service.</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="apiService">The API service.</param>
        /// <param name="securityService">The security service.</param>
        /// <param name="fileService">The file service.</param>
        /// <param name="menu">The menu page.</param>
        /// <param name="notificationsSettingsPage">The notifications settings page.</param>
        /// <param name="metricsCollectorService">The Metrics Collector service.</param>
        public TermsPageViewModel(ILocalNavigationService navigationService, ISettingsService settingsService, IDialogService dialogService, IApiService apiService, ISecurityService securityService, IFileService fileService, IMenuPageViewModel menu, INotificationsSettingsPageViewModel notificationsSettingsPage, IMetricsCollectorService metricsCollectorService)
        {
            this.navigationService = navigationService;
            this.settingsService = settingsService;
            this.dialogService = dialogService;
            this.apiService = apiService;
            this.securityService = securityService;
            this.fileService = fileService;
            this.menu = menu;
            this.notificationsSettingsPage = notificationsSettingsPage;
            this.metricsCollectorService = metricsCollectorService;
        }
        #endregion

        #region Commands

        /// <summary>
        /// Gets the accept terms command.
        /// </summary>
        public ICommand AcceptTermsCommand
        {
            get { return new RelayCommand(this.AcceptTerms); }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Accepts the terms: after a login the acceptance is sent with the user's token; at the end
        /// of a sign up the user is registered with the terms accepted. Then the user is signed in
        /// as after a login.
        /// </summary>
        public async void AcceptTerms()
        {
            try
            {
                this.dialogService.ShowProgress();

                if (this.Context == TermsContext.Login)
                {
                    // The login did not save the token while the terms were pending, so it is
                    // saved first and the acceptance goes with the user's token.
                    await this.securityService.SaveToken(this.HttpResponseToken);
                    var response = await this.apiService.AcceptTerms();
                    if (response.Result != null && response.Result.HasErrors)
                    {
                        await this.dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, this.settingsService), this.settingsService.GetResource("ApplicationName"));
                        return;
                    }

                    this.MetricsOfLogin(this.User.Id);
                }
                else
                {
                    // RegisterUser saves the token of the new user itself.
                    var response = await this.apiService.RegisterUser(ViewModelHelper.GetUser(this.User));
                    if (response.Result != null && response.Result.HasErrors)
                    {
                        await this.dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, this.settingsService), this.settingsService.GetResource("ApplicationName"));
                        return;
                    }

                    this.User.Id = response.Id;
                    this.User.HasNotificationsEnabled = true;
                    this.MetricsOfSignUp(this.User.Id);
                }

                this.menu.User = this.User;

                await this.menu.GetUserPoints(false);

                // Both password forms are blanked before the user is written to the "User" file,
                // so no password is persisted.
                this.menu.User.Password = string.Empty;
                this.menu.User.EncryptedPassword = string.Empty;
                this.menu.User.PasswordConfirmation = string.Empty;

                await this.fileService.SaveAsync<UserViewModel>("User", this.menu.User);

                this.menu.LoadMenuOptions();

                // IdCity 0 means no city is set yet, so the nearest city is looked up instead of
                // going to "Main".
                if (this.menu.User.IdCity == 0)
                {
                    this.menu.CityContext = this.Context == TermsContext.Login ? SelectCityContext.Login : SelectCityContext.Reregistry;

                    this.menu.GetNearestCityUser();
                }
                else
                {
                    this.menu.User.CurrentLocation = this.menu.Cities.Where(x => x.Id == this.menu.User.IdCity).FirstOrDefault();

                    this.navigationService.NavigateTo("Main");
                }

                this.notificationsSettingsPage.AddTag(string.Format("{0}_{1}", (int)this.menu.User.DocumentType, this.menu.User.DocumentNumber));
                this.notificationsSettingsPage.HasNotificationsEnabled = this.menu.User.HasNotificationsEnabled;
                this.notificationsSettingsPage.RegisterNotifications();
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
        /// Records the login of the user, with the seconds the login took.
        /// </summary>
        /// <param name="id">The user id.</param>
        public void MetricsOfLogin(string id)
        {
            var metricData = new Dictionary<string, string>();
            metricData.Add("ClientId", id);
            metricData.Add("Duration", (DateTime.Now - this.LoginSessionStartTime).TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.')[0]);
            this.metricsCollectorService.TrackEvent(Metric.Login, metricData);
        }

        /// <summary>
        /// Records that the user left the terms without accepting them at the end of a sign up.
        /// </summary>
        public void MetricsTermsAbandonedInRegistration()
        {
            var metricData = new Dictionary<string, string>();
            metricData.Add("Duration", (DateTime.Now - this.RegisterSessionStartTime).TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.')[0]);
            this.metricsCollectorService.TrackEvent(Metric.TermsAbandonedInRegistration, metricData);
        }

        /// <summary>
        /// Records that the user left the terms without accepting them after a login.
        /// </summary>
        public void MetricsTermsAbandonedInLogin()
        {
            var metricData = new Dictionary<string, string>();
            metricData.Add("ClientId", this.User != null ? this.User.Id : string.Empty);
            metricData.Add("Duration", (DateTime.Now - this.LoginSessionStartTime).TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.')[0]);
            this.metricsCollectorService.TrackEvent(Metric.TermsAbandonedInLogin, metricData);
        }

        /// <summary>
        /// Records the sign up of the user, with the seconds the sign up took.
        /// </summary>
        /// <param name="id">The new user id.</param>
        private void MetricsOfSignUp(string id)
        {
            var metricData = new Dictionary<string, string>();
            metricData.Add("ClientId", id);
            metricData.Add("Duration", (DateTime.Now - this.RegisterSessionStartTime).TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.')[0]);
            this.metricsCollectorService.TrackEvent(Metric.SignUp, metricData);
        }
        #endregion
    }
}

namespace DalviDex.Logic.ViewModels.Views
{
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using DalviDex.Logic.Contracts.Services;
    using DalviDex.Logic.Contracts.ViewModels;
    using DalviDex.Logic.Helpers;
    using DalviDex.Logic.Models;
    using DalviDex.Logic.Models.Responses;
    using DalviDex.Logic.ViewModels.Domain;
    using DalviDex.Shared.Infrastructure.Validation;
    using DalviDex.Shared.Services.Contracts;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Text.RegularExpressions;
    using System.Windows.Input;

    /// <summary>
    /// Defines the UpdateUserProfileViewModel class.
    /// </summary>
    public class UpdateUserProfileViewModel : ValidationBase, IUpdateUserProfileViewModel
    {
        #region Attributes

        /// <summary>
        /// The settings service.
        /// </summary>
        private ISettingsService settingsService;

        /// <summary>
        /// The dialog service.
        /// </summary>
        private IDialogService dialogService;

        /// <summary>
        /// The navigation service
        /// </summary>
        private ILocalNavigationService navigationService;

        /// <summary>
        /// The local data service
        /// </summary>
        private ILocalDataService localDataService;

        /// <summary>
        /// The notifications service
        /// </summary>
        private INotificationsService notificationsService;

        /// <summary>
        /// The metrics collector service
        /// </summary>
        private IMetricsCollectorService metricsCollectorService;

        /// <summary>
        /// The API service
        /// </summary>
        private IApiService apiService;

        /// <summary>
        /// The phone service
        /// </summary>
        private IPhoneService phoneService;

        /// <summary>
        /// The menu page
        /// </summary>
        private IMenuPageViewModel menuPage;

        /// <summary>
        /// The notifications settings page
        /// </summary>
        private INotificationsSettingsPageViewModel notificationsSettingsPage;

        /// <summary>
        /// The is update profile enabled
        /// </summary>
        private bool isUpdateProfileEnabled;

        /// <summary>
        /// The file service
        /// </summary>
        private IFileService fileService;

        /// <summary>
        /// The selected document type
        /// </summary>
        private DocumentTypeViewModel selectedDocumentType;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the User property value
        /// </summary>
        /// <value>The User property value.</value>
        public UserViewModel User { get; set; }

        /// <summary>
        /// Gets or sets the Document types.
        /// </summary>
        /// <value>The Document types.</value>
        public ObservableCollection<DocumentTypeViewModel> DocumentTypes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is update profile enabled
        /// </summary>
        /// <value><c>true</c> if is update profile enabled; otherwise, <c>false</c>.</value>
        public bool IsUpdateProfileEnabled
        {
            get
            {
                return this.isUpdateProfileEnabled;
            }

            set
            {
                this.Set(ref this.isUpdateProfileEnabled, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected document type.
        /// </summary>
        /// <value>The selected document type.</value>
        public DocumentTypeViewModel SelectedDocumentType
        {
            get
            {
                return this.selectedDocumentType;
            }

            set
            {
                // Set raises the change notification before the user's document type is copied, so
                // a listener on SelectedDocumentType can still read the previous type on User.
                this.Set(ref this.selectedDocumentType, value);
                // A null selection leaves User.DocumentType at whatever it was before, so clearing
                // the picker never clears the type.
                if (value != null)
                {
                    this.User.DocumentType = value.Type;
                }
            }
        }

        #endregion

        #region ViewModel

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateUserProfileViewModel" /> class.
        /// </summary>
        /// <param name="apiService">The API service.</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="settingsService">The settings service.</param>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="localDataService">The local data service.</param>
        /// <param name="notificationsService">The notifications service.</param>
        /// <param name="metricsCollectorService">The metrics collector service.</param>
        /// <param name="phoneService">The phone service.</param>
        /// <param name="menuPage">The menu page.</param>
        /// <param name="notificationsSettingsPage">The notifications settings page.</param>
        /// <param name="fileService">The file service.</param>
        public UpdateUserProfileViewModel(IApiService apiService, IDialogService dialogService,
            ISettingsService settingsService, ILocalNavigationService navigationService,
            ILocalDataService localDataService, INotificationsService notificationsService,
            IMetricsCollectorService metricsCollectorService, IPhoneService phoneService, IMenuPageViewModel menuPage, INotificationsSettingsPageViewModel notificationsSettingsPage, IFileService fileService)
        {
            this.apiService = apiService;
            this.dialogService = dialogService;
            this.settingsService = settingsService;
            this.navigationService = navigationService;
            this.localDataService = localDataService;
            this.notificationsService = notificationsService;
            this.metricsCollectorService = metricsCollectorService;
            this.phoneService = phoneService;
            this.menuPage = menuPage;
            this.notificationsSettingsPage = notificationsSettingsPage;
            this.fileService = fileService;

            // The edited user is a fresh instance, separate from menuPage.User, so nothing typed
            // here reaches the menu user until an update succeeds.
            this.User = new UserViewModel(this.notificationsService, this.metricsCollectorService);
            // The update button stays off until the document number first changes, even on iOS
            // where an empty number is accepted.
            this.IsUpdateProfileEnabled = false;
            // The handler is attached after User is created, so it only sees later edits, and the
            // button state follows every DocumentNumber change.
            this.User.PropertyChanged += this.User_PropertyChanged;
            this.ValidationErrors.Clear();
            this.DocumentTypes = new ObservableCollection<DocumentTypeViewModel>();
            // Document types are read from local data in the constructor, so the list reflects
            // what was stored when the view model was built.
            this.LoadDocumentTypes();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the update command.
        /// </summary>
        /// <value>The update command.</value>
        public ICommand UpdateCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand, so bindings that re-read it
                // get a different instance.
                return new RelayCommand(this.Update);
            }
        }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        public async void Update()
        {
            try
            {
                // Validate has to run before IsValid is read, because ValidateSelf is what fills
                // ValidationErrors.
                this.Validate();
                if (this.IsValid)
                {
                    this.dialogService.ShowProgress();
                    UpdateProfileResponse response = await this.apiService.UpdateProfile(ViewModelHelper.GetUser(this.User));

                    // A null Result counts as success; only a non-null Result with HasErrors shows
                    // the error message.
                    if (response.Result != null && response.Result.HasErrors)
                    {
                         await this.dialogService.ShowMessage(this.settingsService.GetResource("UnexpectedErrorMessage"), this.settingsService.GetResource("ApplicationName"));
                    }
                    else
                    {
                        // The push tag is removed using the old document type and number, so this
                        // must run before menuPage.User is overwritten below.
                        this.notificationsSettingsPage.RemoveTag(string.Format("{0}_{1}", (int)this.menuPage.User.DocumentType, this.menuPage.User.DocumentNumber));
                        // The server-assigned Id replaces the current one, and clearing UserTemp
                        // marks the user as no longer temporary.
                        this.menuPage.User.Id = response.Id;
                        this.menuPage.User.UserTemp = false;
                        this.menuPage.User.DocumentNumber = this.User.DocumentNumber;
                        this.menuPage.User.DocumentType = this.User.DocumentType;
                        // The user is saved under the key "User" before the points refresh and
                        // navigation, so the stored copy already has the new identity.
                        await this.fileService.SaveAsync<UserViewModel>("User", this.menuPage.User);
                        await this.menuPage.GetUserPoints(false);
                        this.navigationService.NavigateTo("Main");
                        // The new tag is built from the updated values, in the same "type_number"
                        // form as the removed one, with the type as its integer value; for example
                        // type 1 and number 12345 give "1_12345".
                        this.notificationsSettingsPage.AddTag(string.Format("{0}_{1}", (int)this.menuPage.User.DocumentType, this.menuPage.User.DocumentNumber));
                        // Notifications are switched on and registered again after every
                        // successful update, whatever the earlier setting was.
                        this.notificationsSettingsPage.HasNotificationsEnabled = true;
                        this.notificationsSettingsPage.RegisterNotifications();
                    }
                }
            }
            catch (Exception)
            {
                // The exception is dropped on purpose; the user only ever sees the generic error
                // message.
                await this.dialogService.ShowMessage(this.settingsService.GetResource("UnexpectedErrorMessage"), this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                // HideProgress also runs when validation fails and ShowProgress was never called.
                this.dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Gets the logout command.
        /// </summary>
        /// <value>The logout command.</value>
        public ICommand LogoutCommand
        {
            get
            {
                return new RelayCommand(this.Logout);
            }
        }

        /// <summary>
        /// Logouts this instance.
        /// </summary>
        public void Logout()
        {
            this.menuPage.LogoutCommand.Execute(null);
        }

        /// <summary>
        /// Gets the show help command.
        /// </summary>
        /// <value>The show help command.</value>
        public ICommand ShowHelpCommand
        {
            get
            {
                return new RelayCommand<string>(this.ShowHelp);
            }
        }

        /// <summary>
        /// Shows the help.
        /// </summary>
        /// <param name="key">The key.</param>
        private async void ShowHelp(string key)
        {
            await this.dialogService.ShowMessage(this.settingsService.GetResource(key), this.settingsService.GetResource("ApplicationName"));
        }
        #endregion

        #region Methods

        /// <summary>
        /// The validate self
        /// </summary>
        protected override void ValidateSelf()
        {
            // An empty document number is an error only off iOS, so on iOS the profile can be sent
            // without one.
            if (!this.phoneService.IsiOS && string.IsNullOrEmpty(this.User.DocumentNumber))
            {
                this.ValidationErrors["DocumentNumber"] = this.settingsService.GetResource("DocumentNumberValidationText");
            }

            if (!string.IsNullOrEmpty(this.User.DocumentNumber))
            {
                // Each check below writes to the same key, so when a number is both too long and
                // not all digits, the format message wins.
                if (this.User.DocumentNumber.Length > 13)
                {
                    this.ValidationErrors["DocumentNumber"] = this.settingsService.GetResource("DocumentNumberLengthValidationText");
                }

                // Only ASCII digits are allowed; spaces, dashes and letters fail, and the pattern
                // needs at least one digit.
                if (!Regex.IsMatch(this.User.DocumentNumber, @"^[0-9]+$"))
                {
                    this.ValidationErrors["DocumentNumber"] = this.settingsService.GetResource("DocumentNumberFormatValidationText");
                }
            }
        }

        /// <summary>
        /// Loads the document types.
        /// </summary>
        private void LoadDocumentTypes()
        {
            List<Document> documents = this.localDataService.GetDocuments();
            ViewModelHelper.SetDocumentTypes(this.DocumentTypes, documents, this.settingsService.GetResource("DocumentTypeTitle"), false);
        }

        /// <summary>
        /// Handles the PropertyChanged event of the Update control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void User_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DocumentNumber")
            {
                // The button enables on any non-empty number, even one that later fails
                // validation; length and format are checked only in Update.
                if (string.IsNullOrEmpty(this.User.DocumentNumber) && !this.phoneService.IsiOS)
                {
                    this.IsUpdateProfileEnabled = false;
                }
                else
                {
                    this.IsUpdateProfileEnabled = true;
                }
            }
        }
        #endregion
    }
}

/*
 * Drives the sign-up form, built around a UserViewModel whose fields the view edits. While the
 * user types, the register button is enabled once every required field is non-empty. On register,
 * ValidateSelf writes at most one message per field into ValidationErrors, with later checks
 * replacing earlier ones. Missing document data is flagged separately and only prompts a dialog.
 * SendRegister then encrypts the password, hands the user to the terms page view model and
 * navigates to the terms screen, so the account is completed there rather than here. On iOS the
 * document number is optional, both for the button and in validation.
 */
namespace DalviDex.Logic.ViewModels.Pages
{
    #region Using

    using GalaSoft.MvvmLight.Command;

    using DalviDex.Logic.ViewModels.Domain;
    using DalviDex.Shared.Infrastructure.Validation;
    using DalviDex.Logic.Contracts.Services;
    using DalviDex.Shared.Services.Contracts;
    using System;
    using System.Windows.Input;
    using System.Collections.ObjectModel;
    using Logic.Helpers;
    using System.ComponentModel;
    using System.Text.RegularExpressions;
    using System.Linq;
    using Contracts.ViewModels;
    using Enumerations;
    #endregion

    /// <summary>
    /// SignUpPageViewModel is the view model related to the SignUpPage 
    /// </summary>
    public class SignUpPageViewModel : ValidationBase, ISignUpPageViewModel
    {
        #region Fields

        /// <summary>
        /// The settings service
        /// </summary>
        private ISettingsService settingsService;

        /// <summary>
        /// The dialog service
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
        /// The cryptography service
        /// </summary>
        private ICryptographyService cryptographyService;

        /// <summary>
        /// The terms page
        /// </summary>
        private ITermsPageViewModel termsPage;

        /// <summary>
        /// The phone service
        /// </summary>
        private IPhoneService phoneService;

        /// <summary>
        /// The API service
        /// </summary>
        private IApiService apiService;

        /// <summary>
        /// Backing field for IsRegisterEnabled; it starts false and is changed only by the
        /// constructor and User_PropertyChanged.
        /// </summary>
        private bool isRegisterEnabled;

        /// <summary>
        /// Backing field for SelectedDocumentType; it stays null until the view selects an item.
        /// </summary>
        private DocumentTypeViewModel selectedDocumentType;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SignUpPageViewModel" /> class.
        /// </summary>
        /// <param name="settingsService">The settings service.</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="localDataService">The local data service.</param>
        /// <param name="notificationsService">The notifications service.</param>
        /// <param name="metricsCollectorService">The metrics collector service.</param>
        /// <param name="termsPage">The terms page.</param>
        /// <param name="cryptographyService">The cryptography service.</param>
        /// <param name="phoneService">The phone service.</param>
        /// <param name="apiService">The API service.</param>
        public SignUpPageViewModel(ISettingsService settingsService, IDialogService dialogService, ILocalNavigationService navigationService, ILocalDataService localDataService, INotificationsService notificationsService, IMetricsCollectorService metricsCollectorService, ITermsPageViewModel termsPage, ICryptographyService cryptographyService, IPhoneService phoneService, IApiService apiService)
        {
            // Stored services are used later by validation, dialogs, encryption and navigation;
            // none of them is called here except through LoadDocumentTypes.
            this.settingsService = settingsService;
            this.dialogService = dialogService;
            this.navigationService = navigationService;
            this.localDataService = localDataService;
            this.notificationsService = notificationsService;
            this.metricsCollectorService = metricsCollectorService;
            this.termsPage = termsPage;
            this.cryptographyService = cryptographyService;
            this.phoneService = phoneService;
            this.apiService = apiService;

            // The user model gets the notification and metrics services; everything typed in the
            // form lands on this instance, which SendRegister later hands to the terms page.
            this.User = new UserViewModel(notificationsService, metricsCollectorService);
            // Starts disabled because all user fields begin empty and User_PropertyChanged has not
            // run yet.
            this.IsRegisterEnabled = false;
            // From here on, each edit to a watched user property re-evaluates IsRegisterEnabled.
            this.User.PropertyChanged += this.User_PropertyChanged;

            // Clears any errors present before the user has entered anything, so the form opens
            // without messages.
            this.ValidationErrors.Clear();
            this.Registering = true;
            // Stamped when this view model is built, so the terms page measures the registration
            // session from the moment the sign-up screen is created.
            this.termsPage.RegisterSessionStartTime = DateTime.Now;
            this.DocumentTypes = new ObservableCollection<DocumentTypeViewModel>();
            // Needs DocumentTypes to exist, since the helper fills that collection.
            this.LoadDocumentTypes();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Set by ValidateSelf when the document number is empty; the setter raises no change
        /// notification, which is why ValidateSelf raises it by hand.
        /// </summary>
        public bool IsDocumentEmpty { get; set; }

        /// <summary>
        /// Gets or sets the registering flag.
        /// </summary>
        /// <value>
        /// The registering flag.
        /// </value>
        public bool Registering { get; set; }

        /// <summary>
        /// Gets or sets the current user.
        /// </summary>
        /// <value>
        /// The current user.
        /// </value>
        public UserViewModel User { get; set; }

        /// <summary>
        /// Gets or sets the document types.
        /// </summary>
        public ObservableCollection<DocumentTypeViewModel> DocumentTypes { get; set; }

        /// <summary>
        /// Bound to the register button; true only when every required text field of the user is
        /// non-empty, with format checked later by ValidateSelf.
        /// </summary>
        public bool IsRegisterEnabled
        {
            get
            {
                return this.isRegisterEnabled;
            }

            set
            {
                this.Set(ref this.isRegisterEnabled, value, false);
            }
        }

        /// <summary>
        /// Gets or sets the selected document type.
        /// </summary>
        public DocumentTypeViewModel SelectedDocumentType
        {
            get
            {
                return this.selectedDocumentType;
            }

            set
            {
                this.Set(ref this.selectedDocumentType, value, false);
                if (value != null)
                {
                    // Copied into the user so validation can check it against DocumentType.None;
                    // a null selection leaves the previous type.
                    this.User.DocumentType = value.Type;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether no document type is selected.
        /// </summary>
        /// <value>
        /// True when no document type is selected.
        /// </value>
        public bool IsDocumentTypeNotSelected { get; set; }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the register command.
        /// </summary>
        /// <value>
        /// The register command.
        /// </value>
        public ICommand RegisterCommand
        {
            // A new RelayCommand is created on every read of the property.
            get { return new RelayCommand(this.Register); }
        }

        /// <summary>
        /// Registers the user.
        /// </summary>
        public async void Register()
        {
            // Validate runs ValidateSelf, whose flags and errors decide both the IsValid branch
            // and the dialog branch below.
            this.Validate();

            if (IsValid)
            {
                // Missing document data does not make the form invalid, because these flags are
                // never written to ValidationErrors; it only triggers a confirmation dialog.
                if (IsDocumentEmpty || IsDocumentTypeNotSelected)
                {
                    // The dialog offers the accept and cancel button texts; its boolean result
                    // decides whether registration continues.
                    var response = await this.dialogService.ShowMessage(this.settingsService.GetResource("SingnUpMessageText"), this.settingsService.GetResource("ApplicationName"), this.settingsService.GetResource("SingUpAcceptButtonText"), this.settingsService.GetResource("SingUpCancelButtonText"), null);

                    // SendRegister runs only when the dialog returns false.
                    if (!response)
                    {
                        // SendRegister is async void and not awaited, so Register completes
                        // without waiting for the navigation.
                        this.SendRegister();
                    }
                }
                else
                {
                    this.SendRegister();
                }
            }
        }

        private async void SendRegister()
        {
            // The shared key is read from storage only after SaveKey has completed, so this await
            // must stay before the Encrypt call.
            await this.apiService.SaveKey();
            // The password is encrypted with the stored shared key before the user is passed on;
            // the plain Password stays on the user model as well.
            this.User.EncryptedPassword = this.cryptographyService.Encrypt(this.User.Password, this.settingsService.GetStorageValue<string>("SharedKey"));
            // The terms page needs its context and user set before navigation, since the terms
            // screen continues the registration from this state.
            this.termsPage.Context = TermsContext.Register;
            this.termsPage.User = this.User;
            this.User.AcceptTerms = true;
            // Marks that this form has handed the user over.
            this.Registering = false;
            this.navigationService.NavigateTo("Terms");
        }

        /// <summary>
        /// Gets the show help command.
        /// </summary>
        /// <value>
        /// The show help command.
        /// </value>
        public ICommand ShowHelpCommand
        {
            // The command parameter from the view is passed to ShowHelp as a resource key.
            get { return new RelayCommand<string>(this.ShowHelp); }
        }

        /// <summary>
        /// Shows information of the key passed as parameter
        /// </summary>
        /// <param name="key">The key.</param>
        private async void ShowHelp(string key)
        {
            // The key is used directly as a resource name, so each help button's parameter must
            // match an existing resource.
            await this.dialogService.ShowMessage(this.settingsService.GetResource(key), this.settingsService.GetResource("ApplicationName"));
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Validates the self.
        /// </summary>
        protected override void ValidateSelf()
        {
            // Both flags are reset on every validation so a corrected document number or type
            // clears them.
            this.IsDocumentEmpty = false;
            this.IsDocumentTypeNotSelected = false;
            if (string.IsNullOrEmpty(User.DocumentNumber))
            {
                this.IsDocumentEmpty = true;
            }
            if (User.DocumentType == DocumentType.None)
            {
                this.IsDocumentTypeNotSelected = true;
            }
            // Raised manually because both are plain auto-properties.
            this.RaisePropertyChanged("IsDocumentTypeNotSelected");
            this.RaisePropertyChanged("IsDocumentEmpty");

            if (string.IsNullOrEmpty(this.User.Name))
            {
                ValidationErrors["Name"] = this.settingsService.GetResource("NameValidationText");
            }
            else
            {
                // Within a field, a later failing check overwrites the earlier message; for
                // example, a 71-character name containing a digit ends with the format message,
                // not the length one.
                if (this.User.Name.Length > 70)
                {
                    ValidationErrors["Name"] = this.settingsService.GetResource("NameLengthValidationText");
                }

                // The pattern allows ASCII letters, the listed Spanish accented letters, ñ and
                // whitespace; empty strings also match, but they were already handled above.
                if (!Regex.IsMatch(this.User.Name, @"^[a-zA-ZñÑáéíóúÁÉÍÓÚ\s]*$"))
                {
                    ValidationErrors["Name"] = this.settingsService.GetResource("NameFormatValidationText");
                }
            }

            if (string.IsNullOrEmpty(this.User.LastName))
            {
                ValidationErrors["LastName"] = this.settingsService.GetResource("LastNameValidationText");
            }
            else
            {
                if (this.User.LastName.Length > 70)
                {
                    ValidationErrors["LastName"] = this.settingsService.GetResource("LastNameLengthValidationText");
                }

                if (!Regex.IsMatch(this.User.LastName, @"^[a-zA-ZñÑáéíóúÁÉÍÓÚ\s]*$"))
                {
                    ValidationErrors["LastName"] = this.settingsService.GetResource("LastNameFormatValidationText");
                }
            }

            // The document number is required everywhere except iOS, the same rule
            // User_PropertyChanged applies to the register button.
            if (!this.phoneService.IsiOS && string.IsNullOrEmpty(this.User.DocumentNumber))
            {
                ValidationErrors["DocumentNumber"] = this.settingsService.GetResource("DocumentNumberValidationText");
            }
            // Length and format are still checked when a number is entered on iOS.
            if (!string.IsNullOrEmpty(this.User.DocumentNumber))
            {
                // Up to 13 characters are allowed; "12345678901234a" fails both checks and ends
                // with the format message.
                if (this.User.DocumentNumber.Length > 13)
                {
                    ValidationErrors["DocumentNumber"] = this.settingsService.GetResource("DocumentNumberLengthValidationText");
                }

                if (!Regex.IsMatch(this.User.DocumentNumber, "^[0-9]+$"))
                {
                    ValidationErrors["DocumentNumber"] = this.settingsService.GetResource("DocumentNumberFormatValidationText");
                }
            }

            if (string.IsNullOrEmpty(this.User.MobileNumber))
            {
                ValidationErrors["MobileNumber"] = this.settingsService.GetResource("MobileNumberValidationText");
            }
            else
            {
                // The number must be exactly 10 characters; the digit check may then replace this
                // message.
                if (this.User.MobileNumber.Length != 10)
                {
                    ValidationErrors["MobileNumber"] = this.settingsService.GetResource("MobileNumberLenghtValidationText");
                }

                if (!Regex.IsMatch(this.User.MobileNumber, "^[0-9]+$"))
                {
                    ValidationErrors["MobileNumber"] = this.settingsService.GetResource("MobileNumberFormatValidationText");
                }
                else if (this.User.MobileNumber.Length >= 3 && !Regex.IsMatch(this.User.MobileNumber.Substring(0, 3), "3[0-9][0-9]"))
                {
                    ValidationErrors["MobileNumber"] = this.settingsService.GetResource("MobileNumberOperatorValidationText");
                }
            }

            if (string.IsNullOrEmpty(this.User.Password))
            {
                ValidationErrors["Password"] = this.settingsService.GetResource("PasswordValidationText");
            }
            else
            {
                // Requires 8 or more characters, each a .NET word character (letters, digits,
                // underscore) or one of the listed symbols.
                string regularExpression = "^[\\w\\*\\!\\\"\\#\\$\\%\\&\\:\\;\\,\\.\\-\\@\\=\\?\\¡\\+]{8,}$";

                if (!Regex.IsMatch(this.User.Password, regularExpression))
                {
                    ValidationErrors["Password"] = this.settingsService.GetResource("PasswordFormatValidationText");
                }

                // Order matters: for "abc" the regex sets the format message, this replaces it
                // with the length message, and the letter-and-digit check then restores the format
                // message.
                if (this.User.Password.Length < 8)
                {
                    ValidationErrors["Password"] = this.settingsService.GetResource("PasswordLengthValidationText");
                }

                // Requires at least one letter and one digit, using Unicode-aware Char checks;
                // "abcdefgh1" passes all three password checks.
                if (!this.User.Password.ToCharArray().Where(c => Char.IsLetter(c)).Any() || !this.User.Password.ToCharArray().Where(c => Char.IsDigit(c)).Any())
                {
                    ValidationErrors["Password"] = this.settingsService.GetResource("PasswordFormatValidationText");
                }
            }

            if (string.IsNullOrEmpty(this.User.PasswordConfirmation))
            {
                // An empty confirmation reuses the password-required message.
                ValidationErrors["PasswordConfirmation"] = this.settingsService.GetResource("PasswordValidationText");
            }
            else
            {
                if (!this.User.PasswordConfirmation.Equals(this.User.Password))
                {
                    ValidationErrors["PasswordConfirmation"] = this.settingsService.GetResource("PasswordConfirmationValidationText");
                }

                // A confirmation shorter than 8 characters shows the length message even when it
                // also differs from the password.
                if (this.User.PasswordConfirmation.Length < 8)
                {
                    ValidationErrors["PasswordConfirmation"] = this.settingsService.GetResource("PasswordLengthValidationText");
                }
            }

            if (string.IsNullOrEmpty(this.User.Email))
            {
                ValidationErrors["Email"] = this.settingsService.GetResource("EmailValidationText");
            }
            else
            {
                if (this.User.Email.Length > 70)
                {
                    ValidationErrors["Email"] = this.settingsService.GetResource("EmailLengthValidationText");
                }

                // The email pattern comes from settings, so its rules depend on configuration; a
                // format failure reuses EmailValidationText and replaces any length message.
                string regularExpression = this.settingsService.GetSetting("EmailRegularExpression");

                if (!Regex.IsMatch(this.User.Email, regularExpression))
                {
                    ValidationErrors["Email"] = this.settingsService.GetResource("EmailValidationText");
                }
            }
        }

        /// <summary>
        /// Loads the document types.
        /// </summary>
        private void LoadDocumentTypes()
        {
            var documents = this.localDataService.GetDocuments();
            // The helper fills the existing DocumentTypes collection from local data, together
            // with a title resource and the platform flag.
            ViewModelHelper.SetDocumentTypes(DocumentTypes, documents, settingsService.GetResource("DocumentTypeTitle"), phoneService.IsiOS);

        }

        /// <summary>
        /// Handles the PropertyChanged event of the User control.
        /// </summary>
        private void User_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these seven properties affect the button; changes to DocumentType or other user
            // fields leave IsRegisterEnabled as it was.
            if (e.PropertyName == "Name" || e.PropertyName == "LastName" || e.PropertyName == "DocumentNumber" ||
                e.PropertyName == "MobileNumber" || e.PropertyName == "Email" || e.PropertyName == "Password" ||
                e.PropertyName == "PasswordConfirmation")
            {
                // Checks presence only, not format; the document number counts as required except
                // on iOS, matching ValidateSelf.
                if (string.IsNullOrEmpty(this.User.Name) ||
                    string.IsNullOrEmpty(this.User.LastName) ||
                    (string.IsNullOrEmpty(this.User.DocumentNumber) && !this.phoneService.IsiOS)||
                    string.IsNullOrEmpty(this.User.MobileNumber) ||
                    string.IsNullOrEmpty(this.User.Email) ||
                    string.IsNullOrEmpty(this.User.Password) ||
                    string.IsNullOrEmpty(this.User.PasswordConfirmation))
                {
                    this.IsRegisterEnabled = false;
                }
                else
                {
                    this.IsRegisterEnabled = true;
                }
            }
        }

        #endregion
    }
}

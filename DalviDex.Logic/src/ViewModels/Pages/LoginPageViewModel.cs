/*
 * Drives the login page: it keeps the login button enabled only while both email and password are
 * filled, validates them, and on submission encrypts the password, calls the login API and routes
 * the result. Errors are shown as dialogs, and a not-registered error code leads to the sign-up
 * page. A successful login fills a user on the terms page view model. That user is either sent to
 * the terms page or handed to the menu view model, saved to a file, given a city and registered
 * for notifications. Results are written into the injected terms, menu and notifications view
 * models rather than returned.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Enumerations;
using DalviDex.Logic.Helpers;
using DalviDex.Logic.ViewModels.Domain;
using DalviDex.Logic.ViewModels.Views;
using DalviDex.Shared.Infrastructure.Validation;
using DalviDex.Shared.Services.Contracts;

namespace DalviDex.Logic.ViewModels.Pages
{
    public class LoginPageViewModel : ValidationBase, ILoginPageViewModel
    {
        private readonly IApiService apiService;
        private readonly ISettingsService settingsService;
        private readonly IDialogService dialogService;
        private readonly ILocalNavigationService navigationService;
        private readonly IFileService fileService;
        private readonly INotificationsService notificationsService;
        private readonly IMetricsCollectorService metricsCollectorService;
        private readonly ICryptographyService cryptographyService;
        private readonly ITermsPageViewModel termsPage;
        private readonly IMenuPageViewModel menu;
        private readonly ISignUpPageViewModel signUpPage;
        private readonly INotificationsSettingsPageViewModel notificationsSettingsPage;

        private bool isLoginEnabled;
        private UserViewModel user;

        public LoginPageViewModel(
            IApiService apiService,
            ISettingsService settingsService,
            IDialogService dialogService,
            ILocalNavigationService navigationService,
            IFileService fileService,
            INotificationsService notificationsService,
            IMetricsCollectorService metricsCollectorService,
            ICryptographyService cryptographyService,
            IMenuPageViewModel menu,
            ITermsPageViewModel terms,
            ISignUpPageViewModel signUpPage,
            INotificationsSettingsPageViewModel notificationsSettingsPage)
        {
            this.apiService = apiService;
            this.settingsService = settingsService;
            this.dialogService = dialogService;
            this.navigationService = navigationService;
            this.notificationsService = notificationsService;
            this.metricsCollectorService = metricsCollectorService;
            this.fileService = fileService;
            this.cryptographyService = cryptographyService;
            this.termsPage = terms;
            this.menu = menu;
            this.signUpPage = signUpPage;
            this.notificationsSettingsPage = notificationsSettingsPage;

            // The forgot-password view starts closed; OpenForgotPasswordViewCommand is the only
            // code here that opens it.
            ForgotPasswordView = new ForgotPasswordViewModel(apiService, dialogService, settingsService);
            ForgotPasswordView.IsOpen = false;
            User = new UserViewModel(notificationsService, metricsCollectorService);
            // Login starts disabled and changes only through User_PropertyChanged, which is
            // subscribed on the next line to the User created just above.
            IsLoginEnabled = false;

            User.PropertyChanged += User_PropertyChanged;
            ValidationErrors.Clear();
            // The session start time is stamped when this view model is constructed, not when
            // Login runs.
            this.termsPage.LoginSessionStartTime = DateTime.Now;
        }

        public bool IsLoginEnabled
        {
            get
            {
                return isLoginEnabled;
            }

            set
            {
                Set(ref isLoginEnabled, value);
            }
        }

        public IForgotPasswordViewModel ForgotPasswordView { get; set; }

        public UserViewModel User
        {
            get
            {
                return user;
            }

            set
            {
                Set(ref user, value);
            }
        }

        /// <summary>
        /// Each read of a command property here builds a new RelayCommand instance.
        /// </summary>
        public ICommand OpenForgotPasswordViewCommand
        {
            get
            {
                return new RelayCommand(() => ForgotPasswordView.IsOpen = true);
            }
        }

        public ICommand LoginCommand
        {
            get
            {
                return new RelayCommand(Login);
            }
        }

        /// <summary>
        /// This is async void so it can serve as a RelayCommand action. Any exception is caught
        /// below and shown as the unexpected-error dialog. The finally block hides the progress
        /// indicator on every path, including when validation fails and progress was never shown.
        /// </summary>
        public async void Login()
        {
            try
            {
                Validate();

                if (IsValid)
                {
                    dialogService.ShowProgress();

                    // The key is saved and awaited before the SharedKey storage value is read on
                    // the next line to encrypt the password.
                    await apiService.SaveKey();

                    User.EncryptedPassword = cryptographyService.Encrypt(User.Password, settingsService.GetStorageValue<string>("SharedKey", null));

                    var response = await apiService.Login(ViewModelHelper.GetUserCredentials(User));

                    // A null Result counts as success, so only a Result flagged HasErrors takes
                    // the error path.
                    if (response.Result != null && response.Result.HasErrors)
                    {
                        if (response.Result.Messages.Count > 0)
                        {
                            await dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, settingsService), settingsService.GetResource("ApplicationName"));

                            // Only the first message's code is parsed; a code that is not an
                            // ErrorCode name does not lead to the sign-up.
                            if (Enum.TryParse(response.Result.Messages.First().Code, out ErrorCode code) && code == ErrorCode.ClientNotRegistered)
                            {
                                this.navigationService.NavigateTo("SignUp");
                            }
                        }
                        else
                        {
                            // A result flagged HasErrors but with no messages gets the generic
                            // unexpected-error text.
                            await dialogService.ShowMessage(settingsService.GetResource("UnexpectedErrorMessage"), settingsService.GetResource("ApplicationName"));
                        }
                    }
                    else
                    {
                        // The token and the user go to the terms page first; the other branch
                        // hands this same UserViewModel object to the menu.
                        termsPage.HttpResponseToken = response.HttpResponse;
                        termsPage.User = new UserViewModel(null, null);
                        ViewModelHelper.SetUser(termsPage.User, response.User);

                        // When terms must be accepted, this method stops at the Terms page, and
                        // none of the menu, file, token or notification setup below happens here.
                        if (response.User.ShowTerms)
                        {
                            termsPage.Context = TermsContext.Login;
                            navigationService.NavigateTo("Terms");
                        }
                        else
                        {
                            this.menu.User = termsPage.User;

                            await this.menu.GetUserPoints(false);

                            // menu.User is the same object as termsPage.User, so these fields are
                            // cleared on both. Clearing happens before the save, so the file copy
                            // holds no password.
                            this.menu.User.Password = string.Empty;
                            this.menu.User.EncryptedPassword = string.Empty;

                            await this.fileService.SaveAsync<UserViewModel>("User", this.menu.User);

                            this.menu.LoadMenuOptions();

                            this.termsPage.MetricsOfLogin(this.menu.User.Id);

                            this.apiService.SaveToken(response.HttpResponse);

                            // An IdCity of 0 means no city is set, so the nearest city is looked
                            // up instead of navigating to Main. Otherwise the entry in menu.Cities
                            // with that Id becomes the current location, or null if none matches.
                            if (this.menu.User.IdCity == 0)
                            {
                                this.menu.CityContext = SelectCityContext.Login;

                                this.menu.GetNearestCityUser();
                            }
                            else
                            {
                                this.menu.User.CurrentLocation = this.menu.Cities.Where(x => x.Id == this.menu.User.IdCity).FirstOrDefault();

                                this.navigationService.NavigateTo("Main");
                            }

                            // The tag joins the enum's integer value and the document number: a
                            // DocumentType with value 1 and number "123" gives "1_123".
                            this.notificationsSettingsPage.AddTag(string.Format("{0}_{1}", (int)this.menu.User.DocumentType, this.menu.User.DocumentNumber));
                            // The user's flag is copied in first because RegisterNotifications
                            // reads HasNotificationsEnabled to choose between register and
                            // unregister.
                            this.notificationsSettingsPage.HasNotificationsEnabled = this.menu.User.HasNotificationsEnabled;
                            this.notificationsSettingsPage.RegisterNotifications();
                        }
                    }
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

        public ICommand RegisterCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    navigationService.NavigateTo("SignUp");
                });
            }
        }

        /// <summary>
        /// Each failing check writes one message keyed by the property name, so a later check on
        /// the same property overwrites an earlier one.
        /// </summary>
        protected override void ValidateSelf()
        {
            // Whitespace-only passwords fail here, even though User_PropertyChanged still enables
            // the button for them.
            if (string.IsNullOrWhiteSpace(User.Password))
            {
                ValidationErrors[nameof(User.Password)] = settingsService.GetResource("PasswordLoginValidationText");
            }
            else if (User.Password.Length > 24)
            {
                ValidationErrors[nameof(User.Password)] = settingsService.GetResource("PasswordLengthValidationText");
            }

            // An empty email returns at once, so the regex never runs on it; any password error
            // found above is already recorded.
            if (string.IsNullOrEmpty(User.Email))
            {
                ValidationErrors[nameof(User.Email)] = settingsService.GetResource("EmailLoginValidationText");
                return;
            }
            else if (User.Email.Length > 70)
            {
                ValidationErrors[nameof(User.Email)] = settingsService.GetResource("EmailLengthValidationText");
            }

            var emailRegualExpression = settingsService.GetSetting("EmailRegularExpression");

            // The pattern comes from settings. A 71-character email that also fails the pattern
            // ends with only the format message, since it replaces the length message.
            if (!Regex.IsMatch(User.Email, emailRegualExpression))
            {
                ValidationErrors[nameof(User.Email)] = settingsService.GetResource("EmailFormatErrorText");
            }
        }

        private void User_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property changes on User are ignored, and both fields must be non-empty for
            // the button to enable.
            if (e.PropertyName == nameof(User.Email) || e.PropertyName == nameof(User.Password))
            {
                if (string.IsNullOrEmpty(User.Email) || string.IsNullOrEmpty(User.Password))
                {
                    IsLoginEnabled = false;
                }
                else
                {
                    IsLoginEnabled = true;
                }
            }
        }
    }
}

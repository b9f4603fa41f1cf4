namespace DalviDex.Logic.ViewModels.Views
{
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using DalviDex.Logic.Contracts.Services;
    using DalviDex.Logic.Contracts.ViewModels;
    using DalviDex.Logic.Helpers;
    using DalviDex.Logic.Models.Responses;
    using DalviDex.Logic.ViewModels.Domain;
    using DalviDex.Shared.Infrastructure.Validation;
    using DalviDex.Shared.Services.Contracts;
    using Newtonsoft.Json;
    using System;
    using System.Text.RegularExpressions;
    using System.Windows.Input;

    /// <summary>
    /// Defines the ForgotPasswordViewModel class.
    /// </summary>
    public class ForgotPasswordViewModel : ValidationBase, IForgotPasswordViewModel
    {
        #region Attributes

        /// <summary>
        /// The API service
        /// </summary>
        private IApiService apiService;

        /// <summary>
        /// The dialog service
        /// </summary>
        private IDialogService dialogService;

        /// <summary>
        /// The settings service
        /// </summary>
        private ISettingsService settingsService;

        /// <summary>
        /// The is reset password opened
        /// </summary>
        private bool isOpen;

        /// <summary>
        /// The email
        /// </summary>
        private string email;
        #endregion

        #region ViewModel

        /// <summary>
        /// Initializes a new instance of the <see cref="ForgotPasswordViewModel" /> class.
        /// </summary>
        /// <param name="apiService">The API service.</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="settingsService">The settings service.</param>
        public ForgotPasswordViewModel(IApiService apiService, IDialogService dialogService, ISettingsService settingsService)
        {
            this.apiService = apiService;
            this.dialogService = dialogService;
            this.settingsService = settingsService;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is open.
        /// </summary>
        /// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
        public bool IsOpen
        {
            get
            {
                return this.isOpen;
            }

            set
            {
                // Set raises PropertyChanged, which the view uses to show or hide the reset panel.
                this.Set(ref this.isOpen, value);
            }
        }

        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        /// <value>The email.</value>
        public string Email
        {
            get
            {
                return this.email;
            }

            set
            {
                this.Set(ref this.email, value);
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        /// <value>The cancel command.</value>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(this.Cancel);
            }
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        private void Cancel()
        {
            // Cancel clears the e-mail as well as closing, so the next time the panel opens it
            // starts empty.
            this.Email = string.Empty;
            this.IsOpen = false;
        }

        /// <summary>
        /// Gets the reset password command.
        /// </summary>
        /// <value>The reset password command.</value>
        public ICommand ResetPasswordCommand
        {
            get
            {
                return new RelayCommand(this.ResetPassword);
            }
        }

        /// <summary>
        /// Resets the password.
        /// </summary>
        public async void ResetPassword()
        {
            this.Validate();
            if (this.IsValid)
            {
                try
                {
                    this.dialogService.ShowProgress();
                    ResponseBase response = await this.apiService.ResetPassword(this.Email);
                    // A null Result means success here; any non-null Result is passed to
                    // MessagesHelper as a server message, even if it has no errors.
                    if (response.Result == null)
                    {
                        // On success the panel is cleared and closed before the message is shown.
                        this.Cancel();
                        await this.dialogService.ShowMessage(this.settingsService.GetResource("ResetPasswordSuccessMessage"), this.settingsService.GetResource("ApplicationName"));
                    }
                    else
                    {
                        await this.dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, this.settingsService), this.settingsService.GetResource("ApplicationName"));
                    }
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
        }
        #endregion

        #region Methods

        /// <summary>
        /// The validate self
        /// </summary>
        protected override void ValidateSelf()
        {
            if (string.IsNullOrEmpty(this.Email))
            {
                this.ValidationErrors["Email"] = this.settingsService.GetResource("EmailLoginValidationText");
                // The early return avoids running Length and the regex on a null e-mail.
                return;
            }

            // There is no return after the length check, so a too-long address that also fails the
            // pattern ends with the format message.
            if (this.Email.Length > 70)
            {
                this.ValidationErrors["Email"] = this.settingsService.GetResource("EmailLengthValidationText");
            }

            // The e-mail pattern is read from settings each time instead of being fixed in code,
            // so changing the setting changes what is accepted.
            string emailRegularExpression = this.settingsService.GetSetting("EmailRegularExpression");
            if (!Regex.IsMatch(this.Email, emailRegularExpression))
            {
                this.ValidationErrors["Email"] = this.settingsService.GetResource("EmailValidationText");
            }
        }
        #endregion
    }
}

/*
 * Represents one redemption made by the user and drives two flows: loading its full detail from
 * the API before moving to the detail page, and validating the extra code the user types into
 * Number. Every service and page view model it uses is resolved from the service locator in the
 * constructor, so the locator must be configured before any instance is created. After a
 * successful load the instance fills itself from the response and registers itself as the
 * redemptions page's selected redemption, which ParticipationViewModel later reads. Validation
 * rules come from the redemption page's selected redemption rather than from this instance's own
 * fields.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.Contracts;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Enumerations;
using DalviDex.Logic.Helpers;
using DalviDex.Logic.Messages;
using DalviDex.Shared.Infrastructure.Validation;
using DalviDex.Shared.Services.Contracts;
using CommonServiceLocator;

namespace DalviDex.Logic.ViewModels.Domain
{
    /// <summary>
    /// This class keep all information about redemption made by user 
    /// </summary>
    public class RedemptionViewModel : ValidationBase
    {
        private ILocalNavigationService navigationService;
        private ISettingsService settingsService;
        private IDialogService dialogService;
        private IApiService apiService;
        private IMetricsCollectorService metricsCollectorService;
        /// <summary>
        /// The redemptions page shared with ParticipationViewModel; ViewDetails sets its
        /// SelectedRedemption to this instance.
        /// </summary>
        private IRedemptionsPageViewModel redemptionsPage;
        private IMenuPageViewModel menuPage;
        private string number;
        private bool toExpire;
        /// <summary>
        /// Read during validation: its SelectedRedemption supplies the type, length and data-type
        /// rules that Number is checked against.
        /// </summary>
        private IRedemptionPageViewModel redemptionPage;
        private IContentTermsPageViewModel termsAndConditionsPage;
        /// <summary>
        /// Backing field for the barcode image stream that ParticipationViewModel.ViewDetails
        /// assigns when a participation is opened.
        /// </summary>
        private Stream streamBarcode;
        /// <summary>
        /// Starts as true, so a new redemption is enabled until something sets it otherwise.
        /// </summary>
        private bool isEnabled = true;

        public RedemptionViewModel()
        {
            this.navigationService = ServiceLocator.Current.GetInstance<ILocalNavigationService>();
            this.settingsService = ServiceLocator.Current.GetInstance<ISettingsService>();
            this.dialogService = ServiceLocator.Current.GetInstance<IDialogService>();
            this.apiService = ServiceLocator.Current.GetInstance<IApiService>();
            metricsCollectorService = ServiceLocator.Current.GetInstance<IMetricsCollectorService>();
            redemptionsPage = ServiceLocator.Current.GetInstance<IRedemptionsPageViewModel>();
            menuPage = ServiceLocator.Current.GetInstance<IMenuPageViewModel>();
            redemptionPage = ServiceLocator.Current.GetInstance<IRedemptionPageViewModel>();
            termsAndConditionsPage = ServiceLocator.Current.GetInstance<IContentTermsPageViewModel>();
        }

        #region Propiedades

        public DateTime ExpirationDate { get; set; }

        public DateTime RedemptionDate { get; set; }

        public bool AdditionalInformation { get; set; }

        public ContentType Type { get; set; }

        public BarcodeType BarcodeType { get; set; }

        public string Image { get; set; }

        /// <summary>
        /// Participations in the raffle
        /// </summary>
        public ObservableCollection<ParticipationViewModel> Participations { get; set; }

        public string Id { get; set; }

        public int IdConcept { get; set; }

        public string Description { get; set; }

        public string Title { get; set; }

        public int Quantity { get; set; }

        public double TotalPoints { get; set; }

        public string PageName { get; set; }

        public string ParticipationsTitle { get; set; }

        public string ExpirationDateText { get; set; }

        public string RedemptionQuantityText { get; set; }

        public ParticipationViewModel SelectedParticipation { get; set; }

        public string DetailsButtonText { get; set; }

        public string Label { get; set; }

        /// <summary>
        /// Given information from the user when require additional information (sweepstakes or alliance codes)
        /// </summary>
        public string Number
        {
            get
            {
                return number;
            }

            set
            {
                // Set from the MVVM base raises a change notification only when the new value
                // differs from the stored one.
                this.Set(ref number, value);
            }
        }

        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }

            set
            {
                this.Set(ref isEnabled, value);
            }
        }

		/// <summary>
		/// Redemption about to expire
		/// </summary>
		public bool ToExpire
		{
			get
			{
				return toExpire;
			}

			set
			{
				// Unlike the Set-based setters, this always raises the change notification, even
				// when the same value is assigned again.
				toExpire = value;
				this.RaisePropertyChanged(() => this.ToExpire);
			}
		}

        /// <summary>
        /// Redemption terms and conditions
        /// </summary>
        public string Terms { get; set; }

        public Stream StreamBarcode
        {
            get { return streamBarcode; }

            set
            {
                this.Set(ref streamBarcode, value);
            }
        }

        #endregion

        #region Commands

        /// <summary>
		/// Gets the ShowTermsCommand command.
		/// </summary>
		public ICommand ShowTermsCommand
		{
			get { return new RelayCommand(this.ShowTerms); }
		}

        /// <summary>
		/// Gets the ViewDetailsCommand command.
		/// </summary>
		public ICommand ViewDetailsCommand
		{
			get { return new RelayCommand(this.ViewDetails); }
		}

        #endregion

        #region Metodos

        /// <summary>
        /// Opens the terms and conditions of the redemption
        /// </summary>
        private void ShowTerms()
        {
            // Resolved again on every call, replacing the instance the constructor stored, before
            // the terms text and title are copied onto it.
            this.termsAndConditionsPage = ServiceLocator.Current.GetInstance<IContentTermsPageViewModel>();
            this.termsAndConditionsPage.TermsAndConditions = this.Terms;
            this.termsAndConditionsPage.PageTitle = this.Title;
            this.termsAndConditionsPage.OpenTerms("ContentTerms");
        }

        /// <summary>
        /// Make a service call for getting detail information about certain redemption
        /// </summary>
        private async void ViewDetails()
        {
            try
            {
                this.dialogService.ShowProgress();
                // The progress indicator is shown before the request and hidden in the finally
                // block, so it is removed on success, on an error result and after an exception
                // alike.
                var response = await this.apiService.GetRedemption(this.Id, this.Type);

                // An error result shows the message built from it and returns early, and the
                // finally block still hides the progress indicator; a null Result is treated as
                // success.
                if (response.Result != null && response.Result.HasErrors)
                {
                    await this.dialogService.ShowMessage(
                    MessagesHelper.GetMessage(response.Result, settingsService),
                    this.settingsService.GetResource("ApplicationName"));
                    return;
                }

                // The response redemption is copied into this instance, which then becomes the
                // selected redemption, so the detail page and any participation opened from it
                // read this object.
                ViewModelHelper.SetRedemption(this, response.Redemption, null);
                this.redemptionsPage.SelectedRedemption = this;
                this.navigationService.NavigateTo("RedemptionDetail");
            }
            catch
            {
                // Any exception from the request or the mapping ends here and is reported with the
                // generic unexpected-error text.
                await this.dialogService.ShowMessage(this.settingsService.GetResource("UnexpectedErrorMessage"), this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        #endregion

        #region Validaciones

        protected override void ValidateSelf()
        {
            // The rules come from the redemption page's selected redemption, while the value
            // checked is this instance's Number; a type other than Alliance or Raffle adds no
            // error.
            var redemption = this.redemptionPage.SelectedRedemption;

            switch (redemption.Type)
            {
                case ContentType.Alliance:

                    // An empty or null code records the required message and returns at once, so
                    // the later checks never run on null.
                    if (string.IsNullOrEmpty(this.Number))
                    {
                        this.ValidationErrors["Number"] = string.Format(this.settingsService.GetResource("AllianceCodeRequiredValidationText"), redemption.AdditionalInformationFieldName);
                        return;
                    }

                    // These checks do not return, and they all write the same Number key, so when
                    // several fail the last one's message is the one kept.
                    if (this.Number.Length < redemption.AdditionalInformationFieldLength)
                    {
                        this.ValidationErrors["Number"] = string.Format(
                            this.settingsService.GetResource("AllianceCodeLengthValidationText"), redemption.AdditionalInformationFieldLength);
                    }

                    // The digits-only pattern runs only for Numeric fields: with a minimum length
                    // of 6, 'AB12' keeps the length message on a non-numeric field, while on a
                    // numeric field the data-type message written afterwards replaces it.
                    if (redemption.AdditionalInformationDataType == DataType.Numeric && !Regex.IsMatch(this.Number, @"^[0-9]+$"))
                    {
                        this.ValidationErrors["Number"] = this.settingsService.GetResource("AllianceCodeDataTypeValidationText");
                    }

                    break;
                    case ContentType.Raffle:

                        if (string.IsNullOrEmpty(this.Number))
                        {
                            this.ValidationErrors["Number"] = this.settingsService.GetResource("SweepstakesCodeRequiredValidationText");
                            return;
                        }

                        // A sweepstakes code must be exactly four characters and only digits:
                        // '123' keeps the length message, '12a4' gets the data-type message, and
                        // '12a' fails both and keeps the data-type message written last.
                        if (this.Number.Length != 4)
                        {
                            this.ValidationErrors["Number"] = this.settingsService.GetResource("SweepstakesCodeLengthValidationText");
                        }

                        if (!Regex.IsMatch(this.Number, @"^[0-9]+$"))
                        {
                            this.ValidationErrors["Number"] = this.settingsService.GetResource("SweepstakesCodeDataTypeValidationText");
                        }

                    break;
            }
        }

        #endregion
    }
}

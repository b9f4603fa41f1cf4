/*
 * Runs the redemption flow for a selected alliance or raffle item. The user picks a quantity and,
 * if the item needs them, enters one code per unit. The total cost is then checked against the
 * user's available points, and after a passcode is entered the redemption is sent to the API.
 * OpenRedemptionCodes starts the flow and either builds the code entries (then Redeem validates
 * them) or goes straight to CalculateTotalPoints, which opens the "Passcode" page.
 * ConfirmRedemption encrypts the passcode, submits the request, fills the redemptions page's
 * selected redemption from the response and opens its detail. The Redeeming flag marks a started
 * flow and is cleared on success or by TrackRedemptionCancelled.
 */
namespace DalviDex.Logic.ViewModels.Pages
{
    using Domain;
    using Helpers;
    using System;
    using Shared.Services.Contracts;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using Contracts.ViewModels;
    using System.Globalization;
    using Contracts.Services;
    using System.Windows.Input;
    using System.Threading.Tasks;
    using Enumerations;
    using System.Linq;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Collections.Generic;
    using Models.Responses;
    using Models;

    public class RedemptionPageViewModel : ViewModelBase, IRedemptionPageViewModel
    {
        #region Properties

        private ILocalNavigationService navigationService;

        private IDialogService dialogService;

        private ISettingsService settingsService;

        private IApiService apiService;

        private IMenuPageViewModel menuPage;

        private IMetricsCollectorService metricsCollectorService;

        private IRedemptionsPageViewModel redemptionsPage;

        private ICryptographyService cryptographyService;

        /// <summary>
        /// Backing field for UseSameValue; while true, every code entry after the first mirrors the
        /// first one's Number.
        /// </summary>
        private bool useSameValue;

        private ContentViewModel selectedRedemption;

        public string RedemptionCodesTitle { get; set; }

        public string RedemptionQuantityText { get; set; }

        public string PointsByRedemptionText { get; set; }

        public bool Redeeming { get; set; }

        public string SelectedQuantity { get; set; }

        public bool HasUseSameValueOption { get; set; }

        /// <summary>
        /// Plain passcode typed by the user; ConfirmRedemption refuses to continue while it is null
        /// or empty.
        /// </summary>
        public string Passcode { get; set; }

        /// <summary>
        /// Filled from Passcode with the stored "SharedKey" just before the API request and reset
        /// to empty after it.
        /// </summary>
        public string EncryptedPasscode { get; set; }

        /// <summary>
        /// Points per unit times the selected quantity, set by CalculateTotalPoints and shown in
        /// the success message.
        /// </summary>
        public double TotalPointsRedeemed { get; set; }

        /// <summary>
        /// Holds the strings "1" to "10"; SelectedQuantity takes one of them and is parsed with
        /// Convert.ToInt32 wherever a count is needed.
        /// </summary>
        public List<string> QuantityLists { get; set; }

        /// <summary>
        /// One entry per unit of the selected quantity, rebuilt each time the codes page is opened.
        /// </summary>
        public ObservableCollection<RedemptionViewModel> RedemptionNumbers { get; set; }

        public bool UseSameValue
        {
            get
            {
                return this.useSameValue;
            }

            set
            {
                // Set raises the change notification before the entries are updated.
                this.Set(ref this.useSameValue, value);
                if (value)
                {
                    // Subscribing to the first entry makes later edits to it flow to the others
                    // through RedemptionPageViewModel_PropertyChanged; the collection must hold at
                    // least one entry or index 0 throws.
                    this.RedemptionNumbers[0].PropertyChanged += RedemptionPageViewModel_PropertyChanged;
                    for (int i = 1; i < this.RedemptionNumbers.Count; i++)
                    {
                        // The current value is copied at once, so the entries match even before
                        // the first entry is edited again.
                        this.RedemptionNumbers[i].Number = this.RedemptionNumbers[0].Number;
                        this.RedemptionNumbers[i].IsEnabled = false;
                    }
                }
                else
                {
                    // After unsubscribing, the other entries keep their copied values but become
                    // editable again.
                    this.RedemptionNumbers[0].PropertyChanged -= RedemptionPageViewModel_PropertyChanged;
                    for (int i = 1; i < this.RedemptionNumbers.Count; i++)
                    {
                        this.RedemptionNumbers[i].IsEnabled = true;
                    }
                }
            }
        }

        public ContentViewModel SelectedRedemption
        {
            get
            {
                return this.selectedRedemption;
            }

            set
            {
                this.selectedRedemption = value;
            }
        }

        public ICommand OpenRedemptionCodesCommand
        {
            get
            {
                // The command parameter is a string that OpenRedemptionCodes parses with
                // Convert.ToBoolean.
                return new RelayCommand<string>(this.OpenRedemptionCodes);
            }
        }

        #endregion

        #region Commands

        public ICommand RedeemCommand
        {
            get
            {
                return new RelayCommand(this.Redeem);
            }
        }

        public ICommand CancelRedemptionCommand
        {
            get
            {
                return new RelayCommand(this.CancelRedemption);
            }
        }

        public ICommand ConfirmRedemptionCommand
        {
            get
            {
                return new RelayCommand(this.ConfirmRedemption);
            }
        }

        public ICommand NavigateCommand
        {
            get
            {
                return new RelayCommand<string>(this.Navigate);
            }
        }

        public ICommand ShowHelpCommand
        {
            get
            {
                return new RelayCommand(this.ShowHelp);
            }
        }

        #endregion

        #region Public Methods

        public RedemptionPageViewModel(ILocalNavigationService navigationService, IDialogService dialogService, ISettingsService settingsService, IApiService apiService, IMenuPageViewModel menuPage, IMetricsCollectorService metricsCollectorService, IRedemptionsPageViewModel redemptionsPage, ICryptographyService cryptographyService)
        {
            this.navigationService = navigationService;
            this.dialogService = dialogService;
            this.settingsService = settingsService;
            this.apiService = apiService;
            this.menuPage = menuPage;
            this.metricsCollectorService = metricsCollectorService;
            this.redemptionsPage = redemptionsPage;
            this.cryptographyService = cryptographyService;

            // The code list starts empty and the quantity options are filled before any page binds
            // to them.
            this.RedemptionNumbers = new ObservableCollection<RedemptionViewModel>();
            this.LoadQuantityLists();
        }

        /// <summary>
        /// Acts only while a flow is in progress and clears Redeeming first, so repeated calls send
        /// at most one event per flow; types other than Alliance and Raffle clear the flag without
        /// sending an event.
        /// </summary>
        public void TrackRedemptionCancelled()
        {
            if (this.Redeeming)
            {
                this.Redeeming = false;
                Dictionary<string, string> metricData = new Dictionary<string, string>();
                metricData.Add("ClientId", this.menuPage.User.Id);
                metricData.Add("ContentId", this.SelectedRedemption.Id);

                switch (this.SelectedRedemption.Type)
                {
                    case ContentType.Alliance:
                        this.metricsCollectorService.TrackEvent(Metric.AllianceRedemptionCancelled, metricData);
                        break;
                    case ContentType.Raffle:
                        this.metricsCollectorService.TrackEvent(Metric.SweepstakeRedemptionCancelled, metricData);
                        break;
                }
            }
        }

        public void Initialize()
        {
            // The list is always filled in the constructor, so this selects "1".
            this.SelectedQuantity = this.QuantityLists.FirstOrDefault();
            this.Passcode = string.Empty;
            this.EncryptedPasscode = string.Empty;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A parameter of "true" (any casing) continues the redemption; "false" or null instead
        /// asks the user to confirm and then opens "LoginInLine". Any other string makes
        /// Convert.ToBoolean throw a FormatException.
        /// </summary>
        private async void OpenRedemptionCodes(string isEnabled)
        {
            if (Convert.ToBoolean(isEnabled))
            {
                if (this.SelectedRedemption.HasRedemptionCodes)
                {
                    // Redeeming is set here because the codes page comes before
                    // CalculateTotalPoints, which sets it on the other path.
                    this.Redeeming = true;
                    this.RedemptionNumbers.Clear();
                    // For example, a SelectedQuantity of "3" creates three entries labelled "1",
                    // "2" and "3".
                    for (int i = 1; i <= Convert.ToInt32(this.SelectedQuantity); i++)
                    {
                        this.RedemptionNumbers.Add(new RedemptionViewModel
                        {
                            Label = i.ToString()
                        });
                    }

                    // The same-value option is offered only when there is more than one entry to
                    // copy to.
                    this.HasUseSameValueOption = Convert.ToInt32(this.SelectedQuantity) > 1;

                    this.navigationService.NavigateTo("RedemptionCodes");
                }
                else
                {
                    await this.CalculateTotalPoints();
                }
            }
            else
            {
                // For types other than Alliance and Raffle no dialog is shown, confirmed stays
                // false and nothing happens.
                bool confirmed = false;
                switch (this.SelectedRedemption.Type)
                {
                    case ContentType.Alliance:
                        confirmed = await this.dialogService.ShowMessage(this.settingsService.GetResource("RedeemAllianceMessage"), this.settingsService.GetResource("ApplicationName"), this.settingsService.GetResource("YesButtonText"), this.settingsService.GetResource("NoButtonText"));
                        break;
                    case ContentType.Raffle:
                        confirmed = await this.dialogService.ShowMessage(this.settingsService.GetResource("RedeemSweeptakesMessage"), this.settingsService.GetResource("ApplicationName"), this.settingsService.GetResource("YesButtonText"), this.settingsService.GetResource("NoButtonText"));
                        break;
                }

                if (confirmed)
                {
                    this.navigationService.NavigateTo("LoginInLine");
                }
            }
        }

        private async void Redeem()
        {
            bool redemptionCodesValidated = true;
            // Every entry is validated, with no early exit, so each one updates its own validation
            // state before the result is checked.
            foreach (var redemption in this.RedemptionNumbers)
            {
                redemption.Validate();
                if (!redemption.IsValid)
                {
                    redemptionCodesValidated = false;
                }
            }

            if (!redemptionCodesValidated)
            {
                return;
            }

            await this.CalculateTotalPoints();
        }

        private void CancelRedemption()
        {
            // Only navigates back inside the modal; Redeeming is left as it is.
            this.navigationService.NavigateTo("GoBackInModal");
        }

        private async void ConfirmRedemption()
        {
            try
            {
                // Returning from inside the try still runs the finally block, so HideProgress is
                // called even though ShowProgress was not.
                if (string.IsNullOrEmpty(this.Passcode))
                {
                    await this.dialogService.ShowMessage(this.settingsService.GetResource("PasscodeRequiredValidationMessage"), this.settingsService.GetResource("ApplicationName"));
                    return;
                }

                this.dialogService.ShowProgress();

                if (this.SelectedRedemption.Type == ContentType.Alliance)
                {
                    // SaveKey is awaited before the "SharedKey" storage value is read for
                    // encryption.
                    await this.apiService.SaveKey();

                    this.EncryptedPasscode = this.cryptographyService.Encrypt(this.Passcode, this.settingsService.GetStorageValue<string>("SharedKey"));

                    // The helper is given this view model, so EncryptedPasscode and the other
                    // fields must be set before this call.
                    var redemption = ViewModelHelper.GetAllianceRedemption(this);
                    var response = await this.apiService.RedeemAlliance(redemption);

                    // An error is shown only when Result exists, has errors and has messages; any
                    // other response is treated as success.
                    if (response.Result != null && response.Result.HasErrors && response.Result.Messages != null)
                    {
                        await this.dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, this.settingsService), this.settingsService.GetResource("ApplicationName"));
                    }
                    else
                    {
                        // The total is formatted with "N0" in the es-CO culture, so 12500 points
                        // appear as "12.500".
                        await this.dialogService.ShowMessage(string.Format(this.settingsService.GetResource("SuccessfulRedemptionMessage"), this.TotalPointsRedeemed.ToString("N0", new CultureInfo("es-CO"))), this.settingsService.GetResource("ApplicationName"));
                        this.Redeeming = false;
                        // A new detail object is filled from the response and the label texts
                        // before the page goes to "Main" and then "RedemptionDetail".
                        this.redemptionsPage.SelectedRedemption = new RedemptionViewModel();
                        ViewModelHelper.SetRedemption(this.redemptionsPage.SelectedRedemption, response.Redemption, this.GetRedemptionTexts());
                        this.navigationService.NavigateTo("Main");
                        this.navigationService.NavigateTo("RedemptionDetail");
                        // The user's points are reloaded after navigating, so the menu reflects
                        // the spent points.
                        await this.menuPage.GetUserPoints(false);
                        this.MetricsAllianceRedemption();
                    }
                }

                // This is a separate check rather than an else, but the type does not change, so
                // at most one branch runs; other types only show and hide the progress indicator.
                if (this.SelectedRedemption.Type == ContentType.Raffle)
                {
                    await this.apiService.SaveKey();

                    this.EncryptedPasscode = this.cryptographyService.Encrypt(this.Passcode, this.settingsService.GetStorageValue<string>("SharedKey"));

                    var redemption = ViewModelHelper.GetSweepstakesRedemption(this);
                    var response = await this.apiService.RedeemSweepstakes(redemption);

                    if (response.Result != null && response.Result.HasErrors && response.Result.Messages != null)
                    {
                        await this.dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, this.settingsService), this.settingsService.GetResource("ApplicationName"));
                    }
                    else
                    {
                        await this.dialogService.ShowMessage(string.Format(this.settingsService.GetResource("SuccessfulRedemptionMessage"), this.TotalPointsRedeemed.ToString("N0", new CultureInfo("es-CO"))), this.settingsService.GetResource("ApplicationName"));
                        this.Redeeming = false;
                        this.redemptionsPage.SelectedRedemption = new RedemptionViewModel();
                        ViewModelHelper.SetRedemption(this.redemptionsPage.SelectedRedemption, response.Redemption, this.GetRedemptionTexts());
                        this.navigationService.NavigateTo("Main");
                        this.navigationService.NavigateTo("RedemptionDetail");
                        await this.menuPage.GetUserPoints(false);
                        this.MetricsSweepstakeRedemption();
                    }
                }

                this.EncryptedPasscode = string.Empty;
            }
            catch (Exception)
            {
                // Any exception from the key save, encryption, request or navigation ends here
                // with a generic message.
                await this.dialogService.ShowMessage(this.settingsService.GetResource("UnexpectedErrorMessage"), this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        private void Navigate(string pageName)
        {
            this.navigationService.NavigateTo(pageName);
        }

        private void ShowHelp()
        {
            // Shows the same message as the empty-passcode check; the returned task is not
            // awaited.
            this.dialogService.ShowMessage(this.settingsService.GetResource("PasscodeRequiredValidationMessage"), this.settingsService.GetResource("ApplicationName"));
        }

        private async Task CalculateTotalPoints()
        {
            // For example, PointsByUnit 500 and quantity "3" give 1500; the flow goes on only if
            // that is at most PointsAvailable, so an exact match is allowed.
            this.TotalPointsRedeemed = this.SelectedRedemption.PointsByUnit * Convert.ToInt32(this.SelectedQuantity);

            if (this.TotalPointsRedeemed <= this.menuPage.User.PointsAvailable)
            {
                this.Redeeming = true;
                this.navigationService.NavigateTo("Passcode");
            }
            else
            {
                await this.dialogService.ShowMessage(this.settingsService.GetResource("NoPointsAvailable"), this.settingsService.GetResource("ApplicationName"));
            }
        }

        private void LoadQuantityLists()
        {
            this.QuantityLists = new List<string>();

            for (int i = 1; i <= 10; i++)
            {
                this.QuantityLists.Add(i.ToString());
            }
        }

        private Dictionary<string, string> GetRedemptionTexts()
        {
            // Resource strings for both the alliance and sweepstake detail labels are looked up
            // and passed together, keyed by their resource names, whatever the item type.
            Dictionary<string, string> redemptionTexts = new Dictionary<string, string>();

            redemptionTexts.Add("AllianceRedemptionDetailTitle", this.settingsService.GetResource("AllianceRedemptionDetailTitle"));
            redemptionTexts.Add("ParticipationAllianceTitle", this.settingsService.GetResource("ParticipationAllianceTitle"));
            redemptionTexts.Add("AllianceDueDateTitle", this.settingsService.GetResource("AllianceDueDateTitle"));
            redemptionTexts.Add("AllianceRedemptionQuantityText", this.settingsService.GetResource("AllianceRedemptionQuantityText"));
            redemptionTexts.Add("AllianceDetailsButtonText", this.settingsService.GetResource("AllianceDetailsButtonText"));
            redemptionTexts.Add("SweepstakeRedemptionDetailTitle", this.settingsService.GetResource("SweepstakeRedemptionDetailTitle"));
            redemptionTexts.Add("ParticipationRaffleTitle", this.settingsService.GetResource("ParticipationRaffleTitle"));
            redemptionTexts.Add("RaffleDueDateTitle", this.settingsService.GetResource("RaffleDueDateTitle"));
            redemptionTexts.Add("SweepstakesRedemptionQuantityText", this.settingsService.GetResource("SweepstakesRedemptionQuantityText"));
            redemptionTexts.Add("ParticipationViewDetailsText", this.settingsService.GetResource("ParticipationViewDetailsText"));

            return redemptionTexts;
        }

        private void RedemptionPageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to Number on the first entry are copied to the other entries; other
            // property changes are ignored.
            if (e.PropertyName == "Number")
            {
                for (int i = 1; i < this.RedemptionNumbers.Count; i++)
                {
                    this.RedemptionNumbers[i].Number = this.RedemptionNumbers[0].Number;
                }
            }
        }

        private void MetricsAllianceRedemption()
        {
            // Sends the successful alliance event with the same client and content keys that the
            // cancellation event uses.
            Dictionary<string, string> metricData = new Dictionary<string, string>();
            metricData.Add("ClientId", this.menuPage.User.Id);
            metricData.Add("ContentId", this.SelectedRedemption.Id);

            this.metricsCollectorService.TrackEvent(Metric.AllianceRedemption, metricData);
        }

        private void MetricsSweepstakeRedemption()
        {
            // Sends the successful sweepstake event with the same client and content keys as the
            // alliance one.
            Dictionary<string, string> metricData = new Dictionary<string, string>();
            metricData.Add("ClientId", this.menuPage.User.Id);
            metricData.Add("ContentId", this.SelectedRedemption.Id);

            this.metricsCollectorService.TrackEvent(Metric.SweepstakeRedemption, metricData);
        }

        #endregion
    }
}

namespace DalviDex.Logic.ViewModels.Pages
{
    using GalaSoft.MvvmLight;
    using DalviDex.Logic.Contracts.Services;
    using DalviDex.Logic.Contracts.ViewModels;
    using DalviDex.Logic.Enumerations;
    using DalviDex.Logic.Helpers;
    using DalviDex.Logic.Models.Responses;
    using DalviDex.Logic.ViewModels.Domain;
    using DalviDex.Shared.Services.Contracts;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;

    /// <summary>
    /// Defines the SweepstakesPageViewModel class.
    /// </summary>
    public class SweepstakesPageViewModel : ViewModelBase, ISweepstakesPageViewModel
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
        /// The redemption page
        /// </summary>
        private IRedemptionPageViewModel redemptionPage;

        /// <summary>
        /// The menu page
        /// </summary>
        private IMenuPageViewModel menuPage;

        /// <summary>
        /// The metrics collector service
        /// </summary>
        private IMetricsCollectorService metricsCollectorService;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the SessionStartTime property value.
        /// </summary>
        /// <value>The SessionStartTime property value.</value>
        public DateTime SessionStartTime { get; set; }

        /// <summary>
        /// Gets or sets the sweepstakes.
        /// </summary>
        /// <value>The sweepstakes.</value>
        public ObservableCollection<ContentViewModel> Sweepstakes { get; set; }
        #endregion

        #region ViewModel

        /// <summary>
        /// Initializes a new instance of the <see cref="SweepstakesPageViewModel" /> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="settingsService">The settings service.</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="apiService">The API service.</param>
        /// <param name="redemptionPage">The redemption page.</param>
        /// <param name="menuPage">The menu page.</param>
        /// <param name="metricsCollectorService">The Metrics Collector service.</param>
        public SweepstakesPageViewModel(ILocalNavigationService navigationService, ISettingsService settingsService, IDialogService dialogService, IApiService apiService, IRedemptionPageViewModel redemptionPage, IMenuPageViewModel menuPage, IMetricsCollectorService metricsCollectorService)
        {
            this.navigationService = navigationService;
            this.settingsService = settingsService;
            this.dialogService = dialogService;
            this.apiService = apiService;
            this.redemptionPage = redemptionPage;
            this.menuPage = menuPage;
            this.metricsCollectorService = metricsCollectorService;
            // The collection is filled in place by each load, so a bound page keeps seeing it.
            this.Sweepstakes = new ObservableCollection<ContentViewModel>();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Loads the sweepstakes.
        /// </summary>
        public async Task LoadSweepstakes()
        {
            try
            {
                this.dialogService.ShowProgress();
                SweepstakesResponse response = await this.apiService.GetSweepstakes();
                if (response.Result != null && response.Result.HasErrors)
                {
                    await this.dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, this.settingsService), this.settingsService.GetResource("ApplicationName"));
                    return;
                }

                // Points are refreshed first so each sweepstake is marked against the current
                // balance; after a points error the balance counts as 0.
                await this.menuPage.GetUserPoints(false);
                int userPoints = this.menuPage.HasPointsError ? 0 : this.menuPage.User.PointsAvailable;
                ViewModelHelper.SetSweepstakes(this.Sweepstakes, response.Sweepstakes, userPoints);
                this.metricsCollectorService.TrackEvent(Metric.SweepstakesList, "ClientId", this.menuPage.User.Id);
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
        /// Gets the sweepstake detail of the selected redemption and opens the redemption page.
        /// </summary>
        public async void GetSweepstakeDetail()
        {
            try
            {
                this.dialogService.ShowProgress();
                // SelectedRedemption is set by the tapped item before the call; its Id picks which
                // sweepstake to fetch.
                SweepstakeDetailResponse response = await this.apiService.GetSweepstakeDetail(this.redemptionPage.SelectedRedemption.Id);
                if (response.Result != null && response.Result.HasErrors)
                {
                    await this.dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, this.settingsService), this.settingsService.GetResource("ApplicationName"));
                    return;
                }

                int userPoints = this.menuPage.HasPointsError ? 0 : this.menuPage.User.PointsAvailable;
                ViewModelHelper.SetSweepstake(this.redemptionPage.SelectedRedemption, response.sweepstake, userPoints);
                // Initialize resets the form before the sweepstake texts are set.
                this.redemptionPage.Initialize();
                this.redemptionPage.RedemptionCodesTitle = this.settingsService.GetResource("SweepstakesCodesTitle");
                this.redemptionPage.PointsByRedemptionText = this.settingsService.GetResource("PointsBySweepstakeText");
                this.redemptionPage.RedemptionQuantityText = this.settingsService.GetResource("SweepstakesRedemptionQuantityText");
                // Every participation has its own number, so one value is not copied to all.
                this.redemptionPage.HasUseSameValueOption = false;
                this.navigationService.NavigateTo("Redemption");

                Dictionary<string, string> sweepstakeDetailPropeties = new Dictionary<string, string>();
                sweepstakeDetailPropeties.Add("ClientId", this.menuPage.User.Id);
                sweepstakeDetailPropeties.Add("ContentId", this.redemptionPage.SelectedRedemption.Id);
                this.metricsCollectorService.TrackEvent(Metric.SweepstakeDetail, sweepstakeDetailPropeties);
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
        #endregion
    }
}

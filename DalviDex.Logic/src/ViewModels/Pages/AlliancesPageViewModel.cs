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

    /// <summary>
    /// Defines the AlliancesPageViewModel class.
    /// </summary>
    public class AlliancesPageViewModel : ViewModelBase, IAlliancesPageViewModel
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
        /// Gets or sets the alliances.
        /// </summary>
        /// <value>The alliances.</value>
        public ObservableCollection<ContentViewModel> Alliances { get; set; }
        #endregion

        #region ViewModel

        /// <summary>
        /// Initializes a new instance of the <see cref="AlliancesPageViewModel" /> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="settingsService">The settings service.</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="apiService">The API service.</param>
        /// <param name="redemptionPage">The redemption page.</param>
        /// <param name="menuPage">The menu page.</param>
        /// <param name="metricsCollectorService">The Metrics Collector service.</param>
        public AlliancesPageViewModel(ILocalNavigationService navigationService, ISettingsService settingsService, IDialogService dialogService, IApiService apiService, IRedemptionPageViewModel redemptionPage, IMenuPageViewModel menuPage, IMetricsCollectorService metricsCollectorService)
        {
            this.navigationService = navigationService;
            this.settingsService = settingsService;
            this.dialogService = dialogService;
            this.apiService = apiService;
            this.redemptionPage = redemptionPage;
            this.menuPage = menuPage;
            this.metricsCollectorService = metricsCollectorService;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Loads the alliances.
        /// </summary>
        public async void LoadAlliances()
        {
            try
            {
                // A new collection replaces the old one before the request, so a failed load
                // leaves an empty list.
                this.Alliances = new ObservableCollection<ContentViewModel>();
                this.RaisePropertyChanged("Alliances");
                this.dialogService.ShowProgress();
                AlliancesResponse response = await this.apiService.GetAlliances();
                if (response.Result != null && response.Result.HasErrors)
                {
                    await this.dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, this.settingsService), this.settingsService.GetResource("ApplicationName"));
                    return;
                }

                // Points are refreshed first so each alliance is marked against the current
                // balance.
                await this.menuPage.GetUserPoints(false);
                // If fetching points failed, the balance counts as 0 instead of using a stale
                // value.
                int userPoints = this.menuPage.HasPointsError ? 0 : this.menuPage.User.PointsAvailable;
                ViewModelHelper.SetAlliances(this.Alliances, response.Alliances, userPoints);
                // The list view is logged only after a successful load; an error return or an
                // exception skips it.
                this.metricsCollectorService.TrackEvent(Metric.AlliancesList, "ClientId", this.menuPage.User.Id);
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
        /// Gets the alliance detail.
        /// </summary>
        public async void GetAllianceDetail()
        {
            try
            {
                this.dialogService.ShowProgress();
                // This relies on SelectedRedemption having been set before the call; its Id picks
                // which alliance to fetch.
                AllianceDetailResponse response = await this.apiService.GetAllianceDetail(this.redemptionPage.SelectedRedemption.Id);
                if (response.Result != null && response.Result.HasErrors)
                {
                    await this.dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, this.settingsService), this.settingsService.GetResource("ApplicationName"));
                    return;
                }

                // Unlike LoadAlliances, points are not refreshed here, so the last known balance
                // is used, or 0 after a points error.
                int userPoints = this.menuPage.HasPointsError ? 0 : this.menuPage.User.PointsAvailable;
                ViewModelHelper.SetAlliance(this.redemptionPage.SelectedRedemption, response.Alliance, userPoints);
                // Initialize runs after SetAlliance fills the selected item and before the titles
                // are set, so the alliance-specific texts below are not overwritten by a reset.
                this.redemptionPage.Initialize();
                // The AllianceCodesTitle resource is a format string whose {0} is filled with the
                // alliance's additional-information field name.
                this.redemptionPage.RedemptionCodesTitle = string.Format(this.settingsService.GetResource("AllianceCodesTitle"), response.Alliance.AdditionalInformationFieldName);
                this.redemptionPage.PointsByRedemptionText = this.settingsService.GetResource("PointsByAllianceText");
                this.redemptionPage.RedemptionQuantityText = this.settingsService.GetResource("AlliancesQuantityText");
                this.redemptionPage.HasUseSameValueOption = true;
                // Navigation happens before the metric is recorded, so a failure while tracking
                // still shows the generic error after the page is already open.
                this.navigationService.NavigateTo("Redemption");

                Dictionary<string, string> allianceDetailPropeties = new Dictionary<string, string>();
                allianceDetailPropeties.Add("ClientId", this.menuPage.User.Id);
                allianceDetailPropeties.Add("ContentId", this.redemptionPage.SelectedRedemption.Id);
                this.metricsCollectorService.TrackEvent(Metric.AllianceDetail, allianceDetailPropeties);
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

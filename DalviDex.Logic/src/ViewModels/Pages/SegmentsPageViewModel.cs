/*
 * Loads segment content from the API into the Segments collection and shows a progress indicator
 * while it loads. LoadSegments replaces Segments with a new empty collection and then calls
 * GetSegments. On an error result it shows the messages, and otherwise it copies the segments in
 * with SetLocalContent. Any exception shows a generic error, and the progress indicator is hidden
 * in every case.
 */
namespace DalviDex.Logic.ViewModels.Pages
{
    using System;
    using Shared.Services.Contracts;
    using Domain;
    using Helpers;
    using System.Collections.ObjectModel;
    using Contracts.ViewModels;
    using Contracts.Services;

    public class SegmentsPageViewModel : ISegmentsPageViewModel
    {
        #region Properties

        private ILocalNavigationService navigationService;

        private ISettingsService settingsService;

        private IDialogService dialogService;

        private IApiService apiService;

        private IRedemptionPageViewModel redemptionPage;

        private IMenuPageViewModel menuPage;

        private IMetricsCollectorService metricsCollectorService;

        /// <summary>
        /// Replaced by a new collection each time LoadSegments runs.
        /// </summary>
        public ObservableCollection<ContentViewModel> Segments { get; set; }

        #endregion

        #region Public Methods

        public SegmentsPageViewModel(ILocalNavigationService navigationService, ISettingsService settingsService, IDialogService dialogService, IApiService apiService, IRedemptionPageViewModel redemptionPage, IMenuPageViewModel menuPage, IMetricsCollectorService metricsCollectorService)
        {
            this.navigationService = navigationService;
            this.settingsService = settingsService;
            this.dialogService = dialogService;
            this.apiService = apiService;
            this.redemptionPage = redemptionPage;
            this.menuPage = menuPage;
            this.metricsCollectorService = metricsCollectorService;
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or see when loading finishes.
        /// </summary>
        public async void LoadSegments()
        {
            try
            {
                // The collection is replaced before the request, so after an error or exception
                // Segments is empty rather than holding the earlier list.
                this.Segments = new ObservableCollection<ContentViewModel>();
                this.dialogService.ShowProgress();

                var response = await this.apiService.GetSegments();
                // An error is shown whenever HasErrors is set, without checking Messages first.
                if (response.Result != null && response.Result.HasErrors)
                {
                    await this.dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, this.settingsService), this.settingsService.GetResource("ApplicationName"));
                    return;
                }

                ViewModelHelper.SetLocalContent(this.Segments, response.Segments);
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

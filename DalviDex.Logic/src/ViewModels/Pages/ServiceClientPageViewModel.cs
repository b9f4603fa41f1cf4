namespace DalviDex.Logic.ViewModels.Pages
{
    using System;
    using System.Windows.Input;
    using Contracts.Services;
    using Contracts.ViewModels;
    using Enumerations;
    using GalaSoft.MvvmLight.Command;
    using DalviDex.Shared.Services.Contracts;
    using CommonServiceLocator;

    /// <summary>
    /// ServiceClientPageViewModel is the viewmodel related to the ServiceClientPage 
    /// </summary>
    public class ServiceClientPageViewModel : IServiceClientPageViewModel
    {
        #region Fields
        /// <summary>
        /// The local data service
        /// </summary>
        private ILocalDataService localDataService;

        /// <summary>
        /// The settings service
        /// </summary>
        private ISettingsService settingsService;

        /// <summary>
        /// The phone service
        /// </summary>
        private IPhoneService phoneService;

        /// <summary>
        /// The dialog service
        /// </summary>
        private IDialogService dialogService;

        /// <summary>
        /// The metrics collector service
        /// </summary>
        private IMetricsCollectorService metricsCollectorService;
        #endregion

        #region ViewModelConstructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceClientPageViewModel" /> class.
        /// </summary>
        /// <param name="phoneService">The phone service.</param>
        /// <param name="localDataService">The local data service.</param>
        /// <param name="settingsService">The settings service.</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="metricsCollectorService">The metrics collector service.</param>
        public ServiceClientPageViewModel(IPhoneService phoneService, ILocalDataService localDataService, ISettingsService settingsService, IDialogService dialogService, IMetricsCollectorService metricsCollectorService)
        {
            this.localDataService = localDataService;
            this.settingsService = settingsService;
            this.phoneService = phoneService;
            this.dialogService = dialogService;
            this.metricsCollectorService = metricsCollectorService;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the call command.
        /// </summary>
        public ICommand CallCommand
        {
            get { return new RelayCommand(this.Call); }
        }

        /// <summary>
        /// Gets the open URL command.
        /// </summary>
        public ICommand OpenUrlCommand
        {
            get { return new RelayCommand(this.OpenUrl); }
        }

        /// <summary>
        /// Calls the CallCenter number.
        /// </summary>
        private async void Call()
        {
            // The final null argument leaves the dialog without an extra callback; the call
            // happens only when the user picks the call button.
            var result = await this.dialogService.ShowMessage(this.settingsService.GetResource("DeliveryMessageText"), this.settingsService.GetResource("ServiceClientMessageTitle"), this.settingsService.GetResource("DeliveryCallButtonText"), this.settingsService.GetResource("CancelButtonText"), null);

            if (result)
            {
                // The menu page is fetched from the service locator at call time, so it reflects
                // the user signed in now.
                var menuPage = ServiceLocator.Current.GetInstance<IMenuPageViewModel>();

                // The event is tracked before dialing, so it is recorded even if the dial step
                // fails.
                this.metricsCollectorService.TrackEvent(Metric.CallCenterCall, "ClientId", menuPage.User.Id);
                // A failure here is not caught and escapes the async void method, unlike in
                // OpenUrl.
                this.phoneService.Call(this.settingsService.GetSetting("CustomerServicePhone"));
            }
        }

        /// <summary>
        /// Opens the URL.
        /// </summary>
        private async void OpenUrl()
        {
            try
            {
                // A missing menu page or user throws inside the try and shows the generic error
                // message.
                var menuPage = ServiceLocator.Current.GetInstance<IMenuPageViewModel>();

                this.metricsCollectorService.TrackEvent(Metric.ExperienceSurveyOpen, "ClientId", menuPage.User.Id);
                // The survey address comes from stored values, not from settings, so it must have
                // been saved beforehand.
                this.phoneService.OpenUrl(this.settingsService.GetStorageValue<string>("SatisfactionPollUrl"));
            }
            catch (Exception)
            {
                await this.dialogService.ShowMessage(this.settingsService.GetResource("UnexpectedErrorMessage"), this.settingsService.GetResource("ApplicationName"));
            }
        }
        #endregion
    }
}

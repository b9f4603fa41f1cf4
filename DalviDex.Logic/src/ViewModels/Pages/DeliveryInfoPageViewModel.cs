// ************************************************************************************************
// ************************************************************************************************
// DeliveryInfoPageViewModel.cs
// ************************************************************************************************
// ************************************************************************************************

#region

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Enumerations;
using DalviDex.Logic.Helpers;
using DalviDex.Logic.Models;
using DalviDex.Logic.ViewModels.Domain;
using DalviDex.Shared.Services.Contracts;
using CommonServiceLocator;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

#endregion

namespace DalviDex.Logic.ViewModels.Pages
{
    /// <summary>
    /// Lists delivery phones and opens calls, the mobile web shop or the shopping app. Phones are
    /// loaded once, in the constructor.
    /// </summary>
    public class DeliveryInfoPageViewModel : ViewModelBase, IDeliveryInfoPageViewModel
    {
        #region Attributes

        private readonly ILocalDataService localDataService;
        private readonly ISettingsService settingsService;
        private readonly IPhoneService phoneService;
        private readonly IDialogService dialogService;
        private readonly IMetricsCollectorService metricsCollectorService;
        /// <summary>
        /// selectedIndex backs SelectedIndex, and isCallEnabled follows it. After any assignment
        /// through the property, IsCallEnabled is true exactly when the index is above 0: 2 gives
        /// true, while 0 or -1 gives false.
        /// </summary>
        private int selectedIndex;
        private bool isCallEnabled;
        #endregion

        #region Properties

        public int SelectedIndex
        {
            get
            {
                return this.selectedIndex;
            }
            set
            {
                // MvvmLight's Set raises PropertyChanged only when the value actually changes, but
                // the IsCallEnabled update below runs on every assignment.
                Set(ref selectedIndex, value);
                // Index 0 disables calling, so the first entry does not count as a phone to call.
                if (selectedIndex > 0)
                    IsCallEnabled = true;
                else
                    IsCallEnabled = false;
            }
        }

        /// <summary>
        /// This is normally driven by the SelectedIndex setter. Its own public setter can still
        /// change it independently of the index.
        /// </summary>
        public bool IsCallEnabled
        {
            get
            {
                return this.isCallEnabled;
            }

            set
            {
                Set(ref this.isCallEnabled, value);
            }
        }

        /// <summary>
        /// Call reads this without a null check; it must be set whenever IsCallEnabled is true.
        /// </summary>
        public DeliveryPhoneViewModel SelectedDeliveryPhone { get; set; }
        /// <summary>
        /// This class builds the collection once, in LoadDeliveryPhones, and never replaces the
        /// instance afterwards, so views bound to it keep a valid reference.
        /// </summary>
        public ObservableCollection<DeliveryPhoneViewModel> DeliveryPhones { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The phone list is ready as soon as the object exists, because loading runs inside the
        /// constructor rather than on page navigation.
        /// </summary>
        public DeliveryInfoPageViewModel(ILocalDataService localDataService,
                                    ISettingsService settingsService,
                                    IPhoneService phoneService,
                                    IDialogService dialogService,
                                     IMetricsCollectorService metricsCollectorService)
        {
            this.localDataService = localDataService;
            this.settingsService = settingsService;
            this.phoneService = phoneService;
            this.dialogService = dialogService;
            this.metricsCollectorService = metricsCollectorService;

            // This runs last because LoadDeliveryPhones reads localDataService and
            // settingsService. Moving it above the assignments would dereference unset fields.
            this.LoadDeliveryPhones();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read builds a new RelayCommand with no CanExecute predicate, so the command itself
        /// reports it can always run. Disabling the call button has to come from binding
        /// IsCallEnabled.
        /// </summary>
        public ICommand CallCommand
        {
            get
            {
                return new RelayCommand(Call);
            }
        }

        /// <summary>
        /// Asks for confirmation first; the call and its metric only happen when the user accepts.
        /// </summary>
        private async void Call()
        {
            // The body is the number followed by a localized text, formatted as "{number}
            // {DeliveryMessageText}". The two button labels are confirm and cancel, and the
            // awaited bool is used as the user's confirmation.
            var response = await this.dialogService.ShowMessage(string.Format("{0} {1}", this.SelectedDeliveryPhone.PhoneNumber,
                                                                this.settingsService.GetResource("DeliveryMessageText")),
                                                                this.settingsService.GetResource("DeliveryMessageTitle"),
                                                                this.settingsService.GetResource("DeliveryCallButtonText"),
                                                                this.settingsService.GetResource("CancelButtonText"));

            if (response)
            {
                // Resolved at call time rather than injected, so the current user's Id is the one
                // tracked.
                IMenuPageViewModel menuPage = ServiceLocator.Current.GetInstance<IMenuPageViewModel>();
                // The metric is sent before dialing, so it is recorded even if the Call step that
                // follows fails.
                this.metricsCollectorService.TrackEvent(Metric.DeliveryCall, "ClientId", menuPage.User.Id);
                this.phoneService.Call(this.SelectedDeliveryPhone.PhoneNumber);
            }
        }

        public ICommand OpenMobileWebSiteCommand
        {
            get
            {
                return new RelayCommand(OpenMobileWebSite);
            }
        }

        /// <summary>
        /// Resolving the menu page, tracking the event and opening the URL share one try. A failure
        /// in any of them shows the generic error, and a failure before OpenUrl means the site is
        /// not opened.
        /// </summary>
        private async void OpenMobileWebSite()
        {
            try
            {
                IMenuPageViewModel menuPage = ServiceLocator.Current.GetInstance<IMenuPageViewModel>();
                this.metricsCollectorService.TrackEvent(Metric.ShoppingWebMobileOpen, "ClientId", menuPage.User.Id);
                // The mobile web URL comes from app settings via GetSetting, unlike the shopping
                // app links, which are read from storage.
                this.phoneService.OpenUrl(this.settingsService.GetSetting("MobileWebSiteUrl"));
            }
            catch (Exception ex)
            {
                await this.dialogService.ShowMessage(this.settingsService.GetResource("UnexpectedErrorMessage"), this.settingsService.GetResource("ApplicationName"));
            }
        }

        public ICommand OpenAppCommand
        {
            get
            {
                return new RelayCommand(OpenApp);
            }
        }

        private void OpenApp()
        {
            IMenuPageViewModel menuPage = ServiceLocator.Current.GetInstance<IMenuPageViewModel>();
            // The event is tracked once before the platform split, so opens on both iOS and
            // Android are counted under ShoppingAppOpen.
            this.metricsCollectorService.TrackEvent(Metric.ShoppingAppOpen, "ClientId", menuPage.User.Id);

            // iOS can test whether a URL can be opened before opening it; Android instead tries
            // the app link and falls back to the store link on an exception.
            if (this.phoneService.IsiOS)
            {
                OpenStoreAppDeliveryIOS();
                return;
            }

            OpenStoreAppDeliveryAndroid();
        }

        private void OpenStoreAppDeliveryIOS()
        {            
            // These storage values are written by LoaderPageViewModel.InitializeParameters at
            // startup.
            if (this.phoneService.CanOpenUrl(this.settingsService.GetStorageValue<string>("ShoppingAppIOS")))
                this.phoneService.OpenUrl(this.settingsService.GetStorageValue<string>("ShoppingAppIOS"));
            else
                this.phoneService.OpenUrl(this.settingsService.GetStorageValue<string>("AppStoreShoppingApp"));
        }

        private void OpenStoreAppDeliveryAndroid()
        {
            try
            {
                // If opening the app link throws, the catch below opens the Google Play link
                // instead. An exception from that second OpenUrl is not caught here.
                this.phoneService.OpenUrl(this.settingsService.GetStorageValue<string>("ShoppingAppAndroid"));
            }
            catch
            {
                this.phoneService.OpenUrl(this.settingsService.GetStorageValue<string>("GooglePlayShoppingApp"));
            }
        }

        #endregion

        #region Action Methods

        /// <summary>
        /// This starts a fresh collection and lets ViewModelHelper fill it from the locally stored
        /// phones. Nothing is fetched from the network here.
        /// </summary>
        private void LoadDeliveryPhones()
        {
            this.DeliveryPhones = new ObservableCollection<DeliveryPhoneViewModel>();
            List<DeliveryPhone> deliveryPhones = this.localDataService.GetDeliveryPhones();
            // The cities title is passed in as a label for the list.
            string citiesTitle = this.settingsService.GetResource("CitiesTitle");
            ViewModelHelper.SetDeliveryPhones(this.DeliveryPhones, deliveryPhones, citiesTitle);
        }

        #endregion
    }
}

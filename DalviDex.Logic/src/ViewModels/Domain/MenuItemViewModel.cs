using System.Collections.ObjectModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Enumerations;
using DalviDex.Shared.Services.Contracts;
using CommonServiceLocator;

namespace DalviDex.Logic.ViewModels.Domain
{
    /// <summary>
    /// This class keep a menu option: a page, an external link or an application
    /// </summary>
    public class MenuItemViewModel
    {
        public UserViewModel User { get; set; }

        public string Icon { get; set; }

        public string Title { get; set; }

        public string Subtitle { get; set; }

        /// <summary>
        /// Navigation key of the page the option opens
        /// </summary>
        public string PageName { get; set; }

        public bool HasCheck { get; set; }

        /// <summary>
        /// Web page the option opens; for an application option, the link that opens the application
        /// </summary>
        public string ExternalLink { get; set; }

        /// <summary>
        /// Store page of the application on iOS
        /// </summary>
        public string StoreLinkIOS { get; set; }

        /// <summary>
        /// Store page of the application on Android
        /// </summary>
        public string StoreLinkAndroid { get; set; }

        /// <summary>
        /// Options of the sub menu; null when the option has none
        /// </summary>
        public ObservableCollection<MenuItemViewModel> SubMenu { get; set; }

        #region Commands

        /// <summary>
        /// Gets the NavigateCommand command.
        /// </summary>
        public ICommand NavigateCommand
        {
            get { return new RelayCommand(this.Navigate); }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Opens the application, the link or the page of the option. Services are resolved here,
        /// not in a constructor, because options are built while the menu page is being built.
        /// </summary>
        private async void Navigate()
        {
            ISettingsService settingsService = ServiceLocator.Current.GetInstance<ISettingsService>();
            try
            {
                if (!string.IsNullOrEmpty(this.StoreLinkAndroid) || !string.IsNullOrEmpty(this.StoreLinkIOS))
                {
                    this.OpenApp();
                    return;
                }

                if (!string.IsNullOrEmpty(this.ExternalLink))
                {
                    this.OpenExternalLink();
                    return;
                }

                if (this.SubMenu != null)
                {
                    ServiceLocator.Current.GetInstance<ISubMenuPageViewModel>().SelectedOption = this;
                }

                if (string.IsNullOrEmpty(this.PageName))
                {
                    return;
                }

                ILocalNavigationService navigationService = ServiceLocator.Current.GetInstance<ILocalNavigationService>();
                IMenuPageViewModel menuPage = ServiceLocator.Current.GetInstance<IMenuPageViewModel>();

                // The list pages are loaded before they open, so the page binds to the data of
                // this visit.
                switch (this.PageName)
                {
                    case "Alliances":
                        ServiceLocator.Current.GetInstance<IAlliancesPageViewModel>().LoadAlliances();
                        break;
                    case "Sweepstakes":
                        await ServiceLocator.Current.GetInstance<ISweepstakesPageViewModel>().LoadSweepstakes();
                        break;
                    case "Collectibles":
                        // The collectibles page opens itself: the campaign list, or the cards when
                        // there is only one campaign.
                        ServiceLocator.Current.GetInstance<ICollectiblesPageViewModel>().LoadCollectibles();
                        return;
                    case "PersonalCoupons":
                        await ServiceLocator.Current.GetInstance<IPersonalCouponsPageViewModel>().LoadCoupons();
                        ServiceLocator.Current.GetInstance<IMetricsCollectorService>().TrackEvent(Metric.PersonalCouponsList, "ClientId", menuPage.User.Id);
                        break;
                    case "PointsCatalog":
                        ServiceLocator.Current.GetInstance<IPointsCatalogPageViewModel>().LoadPointCatalog();
                        break;
                    case "Points":
                        IPointsPageViewModel pointsPage = ServiceLocator.Current.GetInstance<IPointsPageViewModel>();
                        await pointsPage.LoadMovements();
                        pointsPage.MetricsPointsPage();
                        break;
                    case "Redemptions":
                        ServiceLocator.Current.GetInstance<IRedemptionsPageViewModel>().LoadPendingRedemptions();
                        ServiceLocator.Current.GetInstance<IMetricsCollectorService>().TrackEvent(Metric.RedemptionsList, "ClientId", menuPage.User.Id);
                        break;
                    case "Notifications":
                        await ServiceLocator.Current.GetInstance<INotificationsPageViewModel>().LoadNotifications();
                        break;
                    case "NotificationsSettings":
                        await ServiceLocator.Current.GetInstance<INotificationsSettingsPageViewModel>().LoadNotificationsCategories();
                        break;
                    case "Favorites":
                        ServiceLocator.Current.GetInstance<IFavoritePromotionsPageViewModel>().LoadFavorites();
                        break;
                    case "Segments":
                        ServiceLocator.Current.GetInstance<ISegmentsPageViewModel>().LoadSegments();
                        break;
                    case "ShoppingList":
                        ServiceLocator.Current.GetInstance<IShoppingListPageViewModel>().GetCustomShoppingList();
                        break;
                    case "LocationSettings":
                        await menuPage.LoadCities();
                        break;
                    case "SearchStores":
                        // The stores page is opened first, so choosing a city from it comes back
                        // to it.
                        navigationService.NavigateTo(this.PageName);
                        await ServiceLocator.Current.GetInstance<IStoresPageViewModel>().LoadStores();
                        return;
                }

                navigationService.NavigateTo(this.PageName);
            }
            catch
            {
                await ServiceLocator.Current.GetInstance<IDialogService>().ShowMessage(settingsService.GetResource("UnexpectedErrorMessage"), settingsService.GetResource("ApplicationName"));
            }
        }

        /// <summary>
        /// Opens the external link of the option
        /// </summary>
        private void OpenExternalLink()
        {
            if (this.PageName == "PointsPassword")
            {
                IMenuPageViewModel menuPage = ServiceLocator.Current.GetInstance<IMenuPageViewModel>();
                ServiceLocator.Current.GetInstance<IMetricsCollectorService>().TrackEvent(Metric.PasswordWebPage, "ClientId", menuPage.User.Id);
            }

            ServiceLocator.Current.GetInstance<IPhoneService>().OpenUrl(this.ExternalLink);
        }

        /// <summary>
        /// Opens the application of the option, or its store page when it is not installed
        /// </summary>
        private void OpenApp()
        {
            IPhoneService phoneService = ServiceLocator.Current.GetInstance<IPhoneService>();
            IMenuPageViewModel menuPage = ServiceLocator.Current.GetInstance<IMenuPageViewModel>();
            ServiceLocator.Current.GetInstance<IMetricsCollectorService>().TrackEvent(Metric.PaymentsAppDetail, "ClientId", menuPage.User.Id);

            // Without an application link only the store page can be opened.
            if (string.IsNullOrEmpty(this.ExternalLink))
            {
                phoneService.OpenUrl(phoneService.IsiOS ? this.StoreLinkIOS : this.StoreLinkAndroid);
                return;
            }

            // iOS can test whether the application link can be opened; Android tries the link and
            // falls back to the store page on an exception.
            if (phoneService.IsiOS)
            {
                if (phoneService.CanOpenUrl(this.ExternalLink))
                    phoneService.OpenUrl(this.ExternalLink);
                else
                    phoneService.OpenUrl(this.StoreLinkIOS);
                return;
            }

            try
            {
                phoneService.OpenUrl(this.ExternalLink);
            }
            catch
            {
                phoneService.OpenUrl(this.StoreLinkAndroid);
            }
        }

        #endregion
    }
}

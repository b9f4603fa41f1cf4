// ************************************************************************************************
// ************************************************************************************************
// CollectiblesPageViewModel.cs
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
using DalviDex.Logic.Models.Responses;
using DalviDex.Logic.ViewModels.Domain;
using DalviDex.Shared.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

#endregion

namespace DalviDex.Logic.ViewModels.Pages
{
    /// <summary>
    /// Drives the collectibles pages: the campaign list, the sticker cards of one campaign, that
    /// campaign's products and a single product's detail. Each load method follows the same
    /// pattern: show progress, call the API, report an error result in a dialog, fill the bound
    /// models, navigate to the next page and track a metric. The two selection fields are shared by
    /// these methods and decide which campaign or product is fetched next.
    /// </summary>
    public class CollectiblesPageViewModel : ViewModelBase, ICollectiblesPageViewModel
    {
        #region Attributes

        private readonly ILocalNavigationService navigationService;
        private readonly ISettingsService settingsService;
        private readonly IDialogService dialogService;
        private readonly IApiService apiService;
        /// <summary>
        /// Supplies the user id for metrics, refreshes the user's points, and gives the points
        /// value and HasPointsError flag that product pages use.
        /// </summary>
        private readonly IMenuPageViewModel menuPage;
        private readonly IMetricsCollectorService metricsCollectorService;

        /// <summary>
        /// The campaign that GetCollectibleCards, GetCollectibleDetail and the metric methods read
        /// Id and sticker counts from. It is set either through SelectedCollectible or by
        /// LoadCollectibles when only one campaign is returned.
        /// </summary>
        private ContentViewModel selectedCollectible;
        /// <summary>
        /// The product whose Id GetCollectibleProductDetail fetches. The helper then fills the
        /// detail into this same object.
        /// </summary>
        private ContentViewModel selectedCollectibleProduct;

        #endregion

        #region Properties

        /// <summary>
        /// Set by GetCollectibleCards. This is a plain auto-property, so assigning it raises no
        /// PropertyChanged.
        /// </summary>
        public double CardHeight { get; set; }
        public DateTime SessionStartTime { get; set; }
        public ObservableCollection<ContentViewModel> Collectibles { get; set; }
        public ObservableCollection<ContentViewModel> CollectibleDetails { get; set; }
        /// <summary>
        /// GetCollectibleCards replaces this whole collection rather than refilling it in place.
        /// </summary>
        public ObservableCollection<StickersByPageViewModel> Stickers { get; set; }

        /// <summary>
        /// The setter only stores the value and raises no change notification. Writing it changes
        /// which campaign the next load targets.
        /// </summary>
        public ContentViewModel SelectedCollectible
        {
            get { return selectedCollectible; }
            set { selectedCollectible = value; }
        }

        public ContentViewModel SelectedCollectibleProduct
        {
            get { return selectedCollectibleProduct; }
            set { selectedCollectibleProduct = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Both collections and both selections start non-null, so the load methods can read Id and
        /// counts before the view has picked anything.
        /// </summary>
        public CollectiblesPageViewModel(ILocalNavigationService navigationService,
            ISettingsService settingsService,
            IDialogService dialogService,
            IApiService apiService,
            IMenuPageViewModel menuPage,
            IMetricsCollectorService metricsCollectorService)
        {
            this.navigationService = navigationService;
            this.settingsService = settingsService;
            this.dialogService = dialogService;
            this.apiService = apiService;
            this.menuPage = menuPage;
            this.metricsCollectorService = metricsCollectorService;

            Collectibles = new ObservableCollection<ContentViewModel>();
            CollectibleDetails = new ObservableCollection<ContentViewModel>();
            Stickers = new ObservableCollection<StickersByPageViewModel>();
            selectedCollectible = new ContentViewModel();
            SelectedCollectibleProduct = new ContentViewModel();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read builds a new RelayCommand. The page name goes straight to the navigation
        /// service.
        /// </summary>
        public ICommand NavigateCommand
        {
            get
            {
                return new RelayCommand<string>(Navigate);
            }
        }

        private void Navigate(string pageName)
        {
            this.navigationService.NavigateTo(pageName);
        }

        /// <summary>
        /// Loads the products of the campaign currently held in selectedCollectible.
        /// </summary>
        public ICommand ViewDetailsCommand
        {
            get
            {
                return new RelayCommand(ViewDetails);
            }
        }

        /// <summary>
        /// GetCollectibleDetail is async void, so this starts the load and returns without waiting
        /// for it.
        /// </summary>
        private void ViewDetails()
        {
            this.GetCollectibleDetail();
        }

        #endregion

        #region Action Methods

        /// <summary>
        /// Async void, so callers cannot await it. Every exception is caught here, and the finally
        /// block hides the progress on every exit path, including the early returns.
        /// </summary>
        public async void LoadCollectibles()
        {
            try
            {
                this.dialogService.ShowProgress();
                this.Collectibles.Clear();
                CollectibleResponse response = await this.apiService.GetCollectibles();

                // A null Result counts as success. Only a Result that reports errors stops the
                // load.
                if (response.Result != null && response.Result.HasErrors)
                {
                    await this.dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, this.settingsService), this.settingsService.GetResource("ApplicationName"));
                    return;
                }

                // Points are refreshed before branching, so the product pages reached later read
                // current points from menuPage.
                await this.menuPage.GetUserPoints(false);

                // With exactly one campaign the list page is skipped. The campaign is copied into
                // selectedCollectible with 0 collected stickers, and GetCollectibleCards then
                // overwrites that count with the server's value. No list metric is tracked on this
                // path.
                if (response.Collectibles.Count == 1)
                {
                    ViewModelHelper.SetCollectibleCards(this.selectedCollectible, response.Collectibles.FirstOrDefault(), 0);
                    // Awaited, so the finally below hides the progress only once the cards have
                    // loaded; GetCollectibleCards shows and hides its own progress.
                    await this.GetCollectibleCards();
                    return;
                }

                // Reached with zero or two or more campaigns. An empty response still shows the
                // (empty) list page.
                ViewModelHelper.SetCollectibles(Collectibles, response.Collectibles);
                this.navigationService.NavigateTo("Collectibles");
                this.MetricsOfCollectiblesCampaignsList();
            }
            catch (Exception ex)
            {
                // Also catches failures such as a null response or a null Collectibles list.
                await this.dialogService.ShowMessage(this.settingsService.GetResource("UnexpectedErrorMessage"), this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();                
            }
        }

        /// <summary>
        /// Returns a Task, unlike the other loaders, so LoadCollectibles can await it. It fetches
        /// the cards of selectedCollectible.Id.
        /// </summary>
        public async Task GetCollectibleCards()
        {
            try
            {
                this.dialogService.ShowProgress();
                var response = await this.apiService.GetCollectibleCards(this.selectedCollectible.Id);

                if (response.Result != null && response.Result.HasErrors)
                {
                    await this.dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, this.settingsService), this.settingsService.GetResource("ApplicationName"));
                    return;
                }

                // Merges the cards and the server's collected-sticker count into
                // selectedCollectible. The StickersByPage, ImageStickers and
                // NumberStickersCollected values read below come from this merge.
                ViewModelHelper.SetCollectibleCards(this.selectedCollectible, response.CollectibleCards, response.NumberStickersCollected);

                // Allows one row per 5 stickers at 60 each, plus 15. For example, 12 stickers
                // gives ceil(12/5)=3 rows, so 3*60+15=195. Dividing by 5D keeps the fraction so
                // Ceiling rounds up. When StickersByPage is 0 or less, the height is that value
                // itself.
                this.CardHeight = this.selectedCollectible.StickersByPage > 0 ? (Math.Ceiling(this.selectedCollectible.StickersByPage / 5D) * 60) + 15 : this.selectedCollectible.StickersByPage;
                if (this.selectedCollectible.StickersByPage > 0)
                {
                    // Clears the collection the view currently holds, then assigns the new list
                    // built by the helper from the collected count, the images and StickersByPage.
                    this.Stickers.Clear();
                    this.Stickers = ViewModelHelper.GetListStickers(this.selectedCollectible.NumberStickersCollected, this.selectedCollectible.ImageStickers, this.selectedCollectible.StickersByPage);
                }
                    
                // Navigation happens only after the data is set, so the cards page binds to the
                // filled campaign.
                this.navigationService.NavigateTo("CollectibleCards");
                this.DetailMetricsOfTheCollectibleCampaign();
            }
            catch (Exception ex)
            {
                await this.dialogService.ShowMessage(this.settingsService.GetResource("UnexpectedErrorMessage"), this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Loads the products of selectedCollectible into CollectibleDetails. Like LoadCollectibles
        /// it is async void and handles its own errors.
        /// </summary>
        public async void GetCollectibleDetail()
        {
            try
            {
                this.dialogService.ShowProgress();
                var response = await this.apiService.GetCollectibleDetail(this.selectedCollectible.Id);

                if (response.Result != null && response.Result.HasErrors)
                {
                    await this.dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, this.settingsService), this.settingsService.GetResource("ApplicationName"));
                    return;
                }

                // When the menu's last points fetch failed, 0 points are used instead of
                // User.PointsAvailable.
                var pointsAvailable = menuPage.HasPointsError ? 0 : this.menuPage.User.PointsAvailable;
                // The collected-sticker count passed here is the one stored on selectedCollectible
                // by the last cards load.
                ViewModelHelper.SetCollectiblesDetail(this.CollectibleDetails, response.Products, this.selectedCollectible.NumberStickersCollected, pointsAvailable);

                this.navigationService.NavigateTo("CollectibleDetail");
                this.MetricsOfTheProductCampaign();
            }
            catch (Exception)
            {
                await this.dialogService.ShowMessage(this.settingsService.GetResource("UnexpectedErrorMessage"), this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Fetches selectedCollectibleProduct.Id and fills the result into that same object. No
        /// metric is tracked for this page.
        /// </summary>
        public async void GetCollectibleProductDetail()
        {
            try
            {
                this.dialogService.ShowProgress();
                var response = await this.apiService.GetCollectibleProductDetail(this.selectedCollectibleProduct.Id);

                if (response.Result != null && response.Result.HasErrors)
                {
                    await this.dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, this.settingsService), this.settingsService.GetResource("ApplicationName"));
                    return;
                }

                var pointsAvailable = menuPage.HasPointsError ? 0 : this.menuPage.User.PointsAvailable;
                // The argument order differs from SetCollectiblesDetail: points come before the
                // sticker count here.
                ViewModelHelper.SetCollectiblesProductDetail(this.selectedCollectibleProduct, response.Product, pointsAvailable, this.selectedCollectible.NumberStickersCollected);
                this.navigationService.NavigateTo("CollectibleProductDetail");
            }
            catch (Exception e)
            {
                await this.dialogService.ShowMessage(this.settingsService.GetResource("UnexpectedErrorMessage"), this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Tracked only when the campaign list page is shown, with the user's id as ClientId.
        /// </summary>
        public void MetricsOfCollectiblesCampaignsList()
        {
            var parameters = new Dictionary<string, string>
                                {
                                    { "ClientId", this.menuPage.User.Id }
                                };

            this.metricsCollectorService.TrackEvent(Metric.CollectiblesCampaignsList, parameters);
        }

        /// <summary>
        /// Tracked after the cards load, with both the user id and the selected campaign's id.
        /// </summary>
        public void DetailMetricsOfTheCollectibleCampaign()
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>
                                {
                                    { "ClientId", this.menuPage.User.Id },
                                    { "ContentId", SelectedCollectible.Id }
                                };

            this.metricsCollectorService.TrackEvent(Metric.CollectiblesCampaignDetail, parameters);
        }

        /// <summary>
        /// Unlike the other two metrics, this one sends only the campaign id and no ClientId.
        /// </summary>
        public void MetricsOfTheProductCampaign()
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>
                                {
                                    { "ContentId", SelectedCollectible.Id}
                                };

            this.metricsCollectorService.TrackEvent(Metric.CollectiblesCampaignProductsPage, parameters);
        }

        #endregion
    }
}

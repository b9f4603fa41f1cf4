/*
 * Shows the points catalog and one product's detail, sized against the balance held by the menu
 * view model. LoadPointCatalog fetches the catalog, refreshes the balance through
 * menuPage.GetUserPoints, maps the items with that balance and then records a list metric. A view
 * sets SelectedPointCatalog first; GetProductCatalog then fetches that product by Id, maps it with
 * the cached balance, navigates to the detail page and records a detail metric. Both methods store
 * the balance in userPoints, using zero whenever the menu reports a points error.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.ViewModels.Domain;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Helpers;
using DalviDex.Logic.Enumerations;
using DalviDex.Logic.Models.Responses;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Shared.Services.Contracts;
using DalviDex.Logic.Models;

namespace DalviDex.Logic.ViewModels.Pages
{
    public class PointsCatalogPageViewModel : ViewModelBase, IPointsCatalogPageViewModel
    {
        private IDialogService dialogService;
        private ISettingsService settingsService;
        private IApiService apiService;
        private ILocalNavigationService navigationService;
        /// <summary>
        /// menuPage supplies User, the balance and HasPointsError, and it is the only source of the
        /// balance here.
        /// </summary>
        private IMenuPageViewModel menuPage;
        private IMetricsCollectorService metricsCollectorService;
        private int userPoints;
        /// <summary>
        /// This stays null until a view sets it. GetProductCatalog and DetailMetricsOfTheProduct
        /// dereference it, so it must be set before either runs.
        /// </summary>
        private ContentViewModel selectedPointCatalog = null;

        public PointsCatalogPageViewModel(IDialogService dialogService, ISettingsService settingsService, IApiService apiService, ILocalNavigationService navigationService, IMenuPageViewModel menuPage, IMetricsCollectorService metricsCollectorService)
        {
            this.dialogService = dialogService;
            this.settingsService = settingsService;
            this.apiService = apiService;
            this.navigationService = navigationService;
            this.menuPage = menuPage;
            this.metricsCollectorService = metricsCollectorService;

            PointsCatalog = new ObservableCollection<ContentViewModel>();
        }

        /// <summary>
        /// PointsCatalog collection
        /// </summary>
        public ObservableCollection<ContentViewModel> PointsCatalog { get; set; }

        /// <summary>
        /// Gets or sets UserPoints
        /// </summary>
        public int UserPoints
        {
            get
            {
                return userPoints;
            }
            set
            {
                // Has no change notification. LoadPointCatalog and GetProductCatalog set the field
                // and raise the event themselves.
                userPoints = value;
            }
        }

        /// <summary>
        /// Gets or Sets SelectedPointCatalog
        /// </summary>
        public ContentViewModel SelectedPointCatalog
        {
            get
            {
                return selectedPointCatalog;
            }
            set
            {
                // No change notification is raised.
                selectedPointCatalog = value;
            }
        }

        /// <summary>
        /// NavigateCommand
        /// </summary>
        public ICommand NavigateCommand
        {
            get
            {
                return new RelayCommand<string>(Navigate);
            }
        }

        /// <summary>
        /// Navigate
        /// </summary>
        /// <param name="pageName">pageName</param>
        void Navigate(string pageName)
        {
            navigationService.NavigateTo(pageName);
        }


        /// <summary>
        /// DetailMetricsOfTheProduct
        /// </summary>
        public void DetailMetricsOfTheProduct()
        {
            var dictionary = new Dictionary<string, string>();
            dictionary.Add("ClientId", menuPage.User.Id);
            // The ContentId key holds the selected catalog item's Id.
            dictionary.Add("ContentId", selectedPointCatalog.Id);
            metricsCollectorService.TrackEvent(Metric.ProductCatalogDetail, dictionary);
        }

        /// <summary>
        /// PointsCatalogMetrics
        /// </summary>
        public void PointsCatalogMetrics()
        {
            var dictionary = new Dictionary<string, string>();
            dictionary.Add("ClientId", menuPage.User.Id);
            // Only the client id is sent with the CatalogList event.
            metricsCollectorService.TrackEvent(Metric.CatalogList, dictionary);
        }
       

        /// <summary>
        /// LoadPointCatalog
        /// </summary>
        public async void LoadPointCatalog()
        {
            try
            {
                dialogService.ShowProgress();
                var response = await apiService.GetPointCatalog();
                {
                    // A null Result counts as success.
                    if (response.Result != null && response.Result.HasErrors)
                    {
                        // The API's own message is shown only when the response carries messages;
                        // otherwise the generic error is shown.
                        if (response.Result.Messages.Count > 0)
                        {
                            await dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, settingsService), settingsService.GetResource("ApplicationName"));
                        }
                        else
                        {
                            await dialogService.ShowMessage(settingsService.GetResource("UnexpectedErrorMessage"), settingsService.GetResource("ApplicationName"));
                        }
                        return;
                    }

                    // The call passes false because this page already shows its own progress
                    // indicator. It is awaited, so HasPointsError reflects this fetch.
                    await menuPage.GetUserPoints(false);
                    // With a points error the balance is 0 even if User still holds an older value
                    // such as 350.
                    userPoints = menuPage.HasPointsError ? 0 : menuPage.User.PointsAvailable;
                    RaisePropertyChanged("UserPoints");

                    // Each catalog item is mapped together with the balance just read.
                    ViewModelHelper.SetPointsCatalog(PointsCatalog, response.PointsCatalog, userPoints);
                    // The metric is recorded only after a successful load; an exception here shows
                    // the generic error after the list is filled.
                    PointsCatalogMetrics();
                }
               
            }
            catch
            {
                await dialogService.ShowMessage(settingsService.GetResource("UnexpectedErrorMessage"), settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Get Product Catalog
        /// </summary>
        public async void GetProductCatalog()
        {
            try
            {
                dialogService.ShowProgress();
                // The request uses the Id of the item the view selected.
                var response = await apiService.GetProductCatalog(selectedPointCatalog.Id);

                if (response.Result != null && response.Result.HasErrors)
                {
                    if (response.Result.Messages.Count > 0)
                    {
                        await dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, settingsService), settingsService.GetResource("ApplicationName"));
                    }
                    else
                    {
                        await dialogService.ShowMessage(settingsService.GetResource("UnexpectedErrorMessage"), settingsService.GetResource("ApplicationName"));
                    }
                    return;
                }

                // Reads the cached balance without fetching it again, with zero on error as in
                // LoadPointCatalog.
                userPoints = menuPage.HasPointsError ? 0 : menuPage.User.PointsAvailable;
                RaisePropertyChanged("UserPoints");
                // The fetched product is written into the selected item, using the same balance.
                ViewModelHelper.SetProductCatalog(selectedPointCatalog, response.Product, userPoints);
                navigationService.NavigateTo("PointsCatalogDetail");
                // The metric runs after navigation, so its failure shows the generic error after
                // the detail page has opened.
                DetailMetricsOfTheProduct();
            }
            catch
            {
                await dialogService.ShowMessage(settingsService.GetResource("UnexpectedErrorMessage"), settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                dialogService.HideProgress();
            }
        }
    }
}

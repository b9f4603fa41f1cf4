/*
 * Drives a shopping-list page. It holds the user's custom lists and the products of the selected
 * list in observable collections. Its commands open and close the add and edit panels, validate
 * input, write lists and products through the local data service, and then reload the collections.
 * SelectedShoppingList links everything together: its Id tags new products and recommended
 * products copied in, and it is the key for the product reload query. IsCustomShoppingList is set
 * just before each validation so that ValidateSelf checks either the list name or the product
 * fields. Failures show a localized message through the dialog service, long steps run behind its
 * progress indicator, and page visits and list creation are reported to the metrics collector.
 */
namespace DalviDex.Logic.ViewModels.Pages
{
    using GalaSoft.MvvmLight.Command;
    using DalviDex.Logic.Contracts.Services;
    using DalviDex.Logic.Contracts.ViewModels;
    using DalviDex.Logic.Enumerations;
    using DalviDex.Logic.Helpers;
    using DalviDex.Logic.Models;
    using DalviDex.Logic.ViewModels.Domain;
    using DalviDex.Shared.Infrastructure.Validation;
    using DalviDex.Shared.Services.Contracts;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Text.RegularExpressions;
    using System.Windows.Input;

    /// <summary>
    /// Gets its validation support from ValidationBase. The page-specific rules are in ValidateSelf
    /// at the end of the class.
    /// </summary>
    public class ShoppingListPageViewModel : ValidationBase, IShoppingListPageViewModel
    {
        private IApiService apiService;
        private ISettingsService settingsService;
        private IDialogService dialogService;
        private ILocalNavigationService navigationService;
        private ILocalDataService localDataService;
        private IMetricsCollectorService metricsCollectorService;
        private IMenuPageViewModel menuPage;
        /// <summary>
        /// Backing fields for the three panel-visibility flags below. GetCustomShoppingList and
        /// LoadCustomProductList reset all three to false.
        /// </summary>
        private bool isOpenAddShoppingList;
        private bool isOpenAddProductList;
        private bool isOpenUpdateProductList;

        /// <summary>
        /// Stores the services and starts every collection and both selections as empty objects.
        /// This lets ValidateSelf and the commands read SelectedProduct.Name or
        /// SelectedShoppingList.Id before the user has picked anything.
        /// </summary>
        public ShoppingListPageViewModel(IApiService apiService, ISettingsService settingsService, IDialogService dialogService, ILocalNavigationService navigationService, ILocalDataService localDataService, IMetricsCollectorService metricsCollectorService, IMenuPageViewModel menuPage)
        {
            this.apiService = apiService;
            this.settingsService = settingsService;
            this.dialogService = dialogService;
            this.navigationService = navigationService;
            this.localDataService = localDataService;
            this.metricsCollectorService = metricsCollectorService;
            this.menuPage = menuPage;

            this.RecommendedProducts = new ObservableCollection<ShoppingProductViewModel>();
            this.CustomShoppingLists = new ObservableCollection<ShoppingListViewModel>();
            this.SelectedProduct = new ShoppingProductViewModel();
            this.SelectedShoppingList = new ShoppingListViewModel();
            this.CustomProductLists = new ObservableCollection<ShoppingProductViewModel>();
        }

        /// <summary>
        /// Gets or sets a value indicating whether select products.
        /// </summary>
        public bool SelectProducts { get; set; }

        /// <summary>
        /// Entity reused for each product write. ViewModelHelper.SetCustomProductList receives it
        /// together with the selected product and list and returns the entity to store. It starts
        /// unset.
        /// </summary>
        private ShoppingProduct shoppingProduct { get; set; }

        /// <summary>
        /// Entity reused for list creation. AddShoppingList builds it from SelectedShoppingList and
        /// then reads its Id after storing it.
        /// </summary>
        private ShoppingList shoppingList { get; set; }

        /// <summary>
        /// Chooses the ValidateSelf branch. True checks SelectedShoppingList.Name; false checks
        /// SelectedProduct's Name and Quantity. Each command that validates sets this first.
        /// </summary>
        private bool IsCustomShoppingList { get; set; }
        public bool IsOpenAddShoppingList
        {
            get { return this.isOpenAddShoppingList; }
            set { this.Set(ref this.isOpenAddShoppingList, value); }
        }

        public bool IsOpenAddProductList
        {
            get { return this.isOpenAddProductList; }
            set { this.Set(ref this.isOpenAddProductList, value); }
        }

        public bool IsOpenUpdateProductList
        {
            get { return this.isOpenUpdateProductList; }
            set { this.Set(ref this.isOpenUpdateProductList, value); }
        }

        /// <summary>
        /// SelectedProduct and SelectedShoppingList are plain auto-properties that raise no change
        /// notification. Methods that replace them call RaisePropertyChanged with the property name
        /// themselves.
        /// </summary>
        public ShoppingProductViewModel SelectedProduct { get; set; }

        public ShoppingListViewModel SelectedShoppingList { get; set; }

        /// <summary>
        /// Gets or sets Recommended Shopping Products.
        /// </summary>
        public ObservableCollection<ShoppingProductViewModel> RecommendedProducts { get; set; }

        /// <summary>
        /// Gets or sets Custom Shopping Lists.
        /// </summary>
        public ObservableCollection<ShoppingListViewModel> CustomShoppingLists { get; set; }

        /// <summary>
        /// Gets or sets Custom product Shopping Lists.
        /// </summary>
        public ObservableCollection<ShoppingProductViewModel> CustomProductLists { get; set; }

        /// <summary>
        /// Gets navigate command
        /// </summary>
        public ICommand NavigateCommand
        {
            get
            {
                // A new RelayCommand is built every time this property is read, and the same holds
                // for every command getter in this class.
                return new RelayCommand<string>(Navigate);
            }
        }

        /// <summary>
        /// The command parameter string is passed straight to the navigation service as the page
        /// key.
        /// </summary>
        private void Navigate(string pageName)
        {
            navigationService.NavigateTo(pageName);
        }

        /// <summary>
        /// Gets CustomShoppingList command
        /// </summary>
        public ICommand CustomShoppingListCommand
        {
            get
            {
                return new RelayCommand(CustomShoppingList);
            }
        }

        private void CustomShoppingList()
        {
            this.GetCustomShoppingList();            
        }

        /// <summary>
        /// Gets NewShoppingList command
        /// </summary>
        public ICommand NewShoppingListCommand
        {
            get
            {
                return new RelayCommand(NewShoppingList);
            }
        }

        private void NewShoppingList()
        {
            // Set before AddShoppingList so that its Validate call checks the list name rather
            // than the product fields.
            IsCustomShoppingList = true;
            this.AddShoppingList();
        }

        /// <summary>
        /// Gets Cancel command
        /// </summary>
        public ICommand CancelShoppingListCommand
        {
            get
            {
                return new RelayCommand(CancelShoppingList);
            }
        }

        private void CancelShoppingList()
        {
            // Replacing the selection discards the name typed into the add form before the panel
            // closes.
            this.SelectedShoppingList = new ShoppingListViewModel();
            IsOpenAddShoppingList = false;
        }

        /// <summary>
        /// Gets IsVisibleShopping command
        /// </summary>
        public ICommand IsVisibleShoppingCommand
        {
            get
            {
                return new RelayCommand(IsVisibleShopping);
            }
        }

        public void IsVisibleShopping()
        {
            // Flips the add-list panel. Each open or close also starts from a blank list, so the
            // form does not show the previous entry.
            if (IsOpenAddShoppingList)
            {
                IsOpenAddShoppingList = false;
            }
            else
            {
                IsOpenAddShoppingList = true;
            }
            // SelectedShoppingList has no notifying setter, so RaisePropertyChanged is called
            // explicitly to make bindings pick up the new blank object.
            SelectedShoppingList = new ShoppingListViewModel();
            RaisePropertyChanged("SelectedShoppingList");
        }

        /// <summary>
        /// Gets IsVisibleAddProduct command
        /// </summary>
        public ICommand IsVisibleAddProductCommand
        {
            get
            {
                return new RelayCommand(IsVisibleAddProduct);
            }
        }

        public void IsVisibleAddProduct()
        {
            if (IsOpenAddProductList)
            {
                IsOpenAddProductList = false;
            }
            else
            {
                IsOpenAddProductList = true;
            }
            // Same pattern for the product form: a fresh SelectedProduct is created and announced
            // by name.
            SelectedProduct = new ShoppingProductViewModel();
            RaisePropertyChanged("SelectedProduct");
        }

        /// <summary>
        /// Gets CancelProductList command
        /// </summary>
        public ICommand CancelProductListCommand
        {
            get
            {
                return new RelayCommand(CancelProducttList);
            }
        }

        /// <summary>
        /// Closes both the add and update product panels, since one cancel command serves both.
        /// </summary>
        private void CancelProducttList()
        {
            IsOpenAddProductList = false;
            IsOpenUpdateProductList = false;
        }

        /// <summary>
        /// Gets NewProductList command
        /// </summary>
        public ICommand NewProductListCommand
        {
            get
            {
                return new RelayCommand(NewProductList);
            }
        }

        private void NewProductList()
        {
            // False routes ValidateSelf to the product Name and Quantity checks.
            IsCustomShoppingList = false;
            this.AddProductList();
        }

        /// <summary>
        /// Gets EditProductList command
        /// </summary>
        public ICommand EditProductListCommand
        {
            get
            {
                return new RelayCommand(EditProductList);
            }
        }

        private void EditProductList()
        {
            // Editing uses the same product checks as adding. UpdateProductList then writes
            // SelectedProduct over its stored entry.
            IsCustomShoppingList = false;
            this.UpdateProductList();
        }

        /// <summary>
        /// Gets GetRecommendedProducts command
        /// </summary>
        public ICommand GetRecommendedProductsCommand
        {
            get
            {
                return new RelayCommand(GetRecommendedProducts);
            }
        }

        /// <summary>
        /// Copies the API's recommended products into the selected list. Each product is tagged
        /// with SelectedShoppingList.Id and stored locally, then the list's product collection is
        /// reloaded. Unlike LoadRecommendedProducts, this puts nothing into RecommendedProducts.
        /// </summary>
        private async void GetRecommendedProducts()
        {            
            try
            {
                this.dialogService.ShowProgress();

                var response = await apiService.GetRecommendedProducts();

                // If the response's Result carries errors, the mapped message is shown and the
                // method stops; a null Result counts as success. The return still runs the finally
                // block, so the progress indicator is hidden.
                if (response.Result != null && response.Result.HasErrors)
                {
                    await this.dialogService.ShowMessage(
                        MessagesHelper.GetMessage(response.Result, this.settingsService),
                        this.settingsService.GetResource("ApplicationName"));

                    return;
                }

                foreach (ShoppingProduct product in response.Products)
                {
                    // Tagging each product with the current list Id makes it appear in the
                    // GetShoppingProduct query that GetCustomproductLists runs.
                    product.ShoppingListId = SelectedShoppingList.Id;
                    await this.localDataService.AddShoppingProduct(product);
                }

                GetCustomproductLists();
                RaisePropertyChanged("CustomProductLists");
            }
            catch
            {
                await dialogService.ShowMessage(
                        this.settingsService.GetResource("UnexpectedErrorMessage"),
                        this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Gets ClearProductsSelected command
        /// </summary>
        public ICommand ClearProductsSelectedCommand
        {
            get
            {
                return new RelayCommand(ClearProductsSelected);
            }
        }
        /// <summary>
        /// Toggles a select-all flag. The first run marks every product of the list as selected and
        /// the next run clears them all. Each change is written to local storage one product at a
        /// time.
        /// </summary>
        private async void ClearProductsSelected()
        {
            try
            {
                this.dialogService.ShowProgress();
                this.SelectProducts = !this.SelectProducts;

                foreach (var item in this.CustomProductLists)
                {
                    item.Selected = this.SelectProducts;
                    // Each item is mapped onto the reused shoppingProduct entity, carrying its new
                    // Selected value, before the update call.
                    shoppingProduct = ViewModelHelper.SetCustomProductList(shoppingProduct, item, this.SelectedShoppingList);
                    await this.localDataService.UpdateShoppingProduct(shoppingProduct);
                }
                // SelectProducts is an auto-property, so its change is announced by name once
                // every product has been written.
                RaisePropertyChanged("SelectProducts");
                GetCustomproductLists();
            }
            catch
            {
                await dialogService.ShowMessage(
                        this.settingsService.GetResource("LocaUnexpectedErrorMessage"),
                        this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Reports a page visit tagged with the user's Id, read from the menu page.
        /// GetCustomShoppingList calls this after each successful load.
        /// </summary>
        public void MetricsShoppingListPage()
        {
            var metricValues = new Dictionary<string, string>();
            metricValues.Add("ClientId", menuPage.User.Id);
            this.metricsCollectorService.TrackEvent(Metric.ShoppingListPage, metricValues);
        }

        /// <summary>
        /// Unlike the other toggles, this keeps the current SelectedProduct because the update form
        /// edits the product already chosen. It only raises the change notification so the form
        /// rebinds.
        /// </summary>
        public void IsVisibleUpdateProduct()
        {
            if (IsOpenUpdateProductList)
            {
                IsOpenUpdateProductList = false;
            }
            else
            {
                IsOpenUpdateProductList = true;
            }
            RaisePropertyChanged("SelectedProduct");
        }

        /// <summary>
        /// Fills RecommendedProducts for display using the same API call as GetRecommendedProducts,
        /// without writing anything to local storage.
        /// </summary>
        public async void LoadRecommendedProducts()
        {
            try
            {
                this.dialogService.ShowProgress();

                var response = await apiService.GetRecommendedProducts();

                if (response.Result != null && response.Result.HasErrors)
                {
                    await this.dialogService.ShowMessage(
                        MessagesHelper.GetMessage(response.Result, this.settingsService),
                        this.settingsService.GetResource("ApplicationName"));

                    return;
                }
                ViewModelHelper.SetRecommendedProducts(this.RecommendedProducts, response.Products);
            }
            catch
            {
                await dialogService.ShowMessage(
                        this.settingsService.GetResource("UnexpectedErrorMessage"),
                        this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Reloads the user's lists from local storage, closes all three panels and records the
        /// page visit. If any step throws, the generic message is shown instead.
        /// </summary>
        public async void GetCustomShoppingList()
        {
            try
            {
                this.dialogService.ShowProgress();
                var customShoppingList = await this.localDataService.GetCustomShoppingList();
                ViewModelHelper.SetCustomShoppingLists(this.CustomShoppingLists, customShoppingList);

                IsOpenUpdateProductList = false;
                IsOpenAddShoppingList = false;
                IsOpenAddProductList = false;
                MetricsShoppingListPage();
            }
            catch
            {
                await dialogService.ShowMessage(
                        this.settingsService.GetResource("UnexpectedErrorMessage"),
                        this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Creates a list from SelectedShoppingList once its name passes validation, then reloads
        /// the lists and opens the product page for the new list. An invalid name skips every step
        /// and leaves the add panel open.
        /// </summary>
        public async void AddShoppingList()
        {
            try
            {
                this.Validate();
                if (this.IsValid)
                {                    
                    this.dialogService.ShowProgress();
                    // The new list has no products yet, so the product collection is emptied
                    // before the product page opens.
                    this.CustomProductLists.Clear();
                    shoppingList = ViewModelHelper.SetCustomShoppingList(shoppingList, this.SelectedShoppingList);
                    await this.localDataService.AddShoppingList(shoppingList);
                    // Copying the stored entity's Id back onto the selection links the products
                    // added next, and the product reload, to this new list.
                    SelectedShoppingList.Id = shoppingList.Id;

                    var customShoppingList = await this.localDataService.GetCustomShoppingList();
                    ViewModelHelper.SetCustomShoppingLists(this.CustomShoppingLists, customShoppingList);

                    IsOpenAddShoppingList = false;
                    // The ShoppingListCreated event is recorded only after navigation, so a
                    // failure in any earlier step means it is never sent.
                    this.navigationService.NavigateTo("CustomProductList");
                    var metricValues = new Dictionary<string, string>();
                    metricValues.Add("ClientId", menuPage.User.Id);
                    this.metricsCollectorService.TrackEvent(Metric.ShoppingListCreated, metricValues);
                }
            }
            catch
            {
                await dialogService.ShowMessage(
                        this.settingsService.GetResource("LocaUnexpectedErrorMessage"),
                        this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Asks for confirmation first with the localized delete texts. Removal and the list reload
        /// run only when the dialog returns true; otherwise storage and the collection are left as
        /// they were.
        /// </summary>
        public async void DeleteShoppingList()
        {
            try
            {
                bool response = await dialogService.ShowMessage(
                        this.settingsService.GetResource("DeleteShoppingListText"),
                        this.settingsService.GetResource("DeleteItemTitle"),
                        this.settingsService.GetResource("DeleteItemButtonText"),
                        this.settingsService.GetResource("CancelButtonText"));
                if (response)
                {
                    this.dialogService.ShowProgress();
                    await this.localDataService.RemoveShoppingList(this.SelectedShoppingList.Id);
                    var customShoppingList = await this.localDataService.GetCustomShoppingList();
                    ViewModelHelper.SetCustomShoppingLists(this.CustomShoppingLists, customShoppingList);
                }
            }
            catch
            {
                await dialogService.ShowMessage(
                        this.settingsService.GetResource("LocaUnexpectedErrorMessage"),
                        this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Shows the selected list's products: reloads them by SelectedShoppingList.Id, closes any
        /// open panel and navigates to the product page.
        /// </summary>
        public async void LoadCustomProductList()
        {
            try
            {
                this.dialogService.ShowProgress();
                GetCustomproductLists();

                IsOpenUpdateProductList = false;
                IsOpenAddShoppingList = false;
                IsOpenAddProductList = false;
                this.navigationService.NavigateTo("CustomProductList");
            }
            catch
            {
                await dialogService.ShowMessage(
                        this.settingsService.GetResource("UnexpectedErrorMessage"),
                        this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Once Name and Quantity pass validation, stores SelectedProduct as a new product of the
        /// selected list, then closes the add panel and reloads that list's products.
        /// </summary>
        public async void AddProductList()
        {
            try
            {
                this.Validate();
                if (this.IsValid)
                {
                    this.dialogService.ShowProgress();
                    shoppingProduct = ViewModelHelper.SetCustomProductList(shoppingProduct, SelectedProduct, SelectedShoppingList);
                    await this.localDataService.AddShoppingProduct(shoppingProduct);

                    IsOpenAddProductList = false;
                    GetCustomproductLists();
                }
            }
            catch
            {
                await dialogService.ShowMessage(
                        this.settingsService.GetResource("LocaUnexpectedErrorMessage"),
                        this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Same flow as AddProductList, but it writes over the existing product and does not show
        /// the progress indicator.
        /// </summary>
        public async void UpdateProductList()
        {
            try
            {
                this.Validate();
                if (this.IsValid)
                {                    
                    shoppingProduct = ViewModelHelper.SetCustomProductList(shoppingProduct, SelectedProduct, SelectedShoppingList);
                    await this.localDataService.UpdateShoppingProduct(shoppingProduct);

                    IsOpenUpdateProductList = false;
                    GetCustomproductLists();
                }
            }
            catch
            {
                await dialogService.ShowMessage(
                        this.settingsService.GetResource("LocaUnexpectedErrorMessage"),
                        this.settingsService.GetResource("ApplicationName"));
            }
        }

        /// <summary>
        /// Removes SelectedProduct by its Id after the same kind of confirmation used for lists,
        /// then reloads the selected list's products.
        /// </summary>
        public async void DeleteProductList()
        {
            try
            {
                bool response = await dialogService.ShowMessage(
                        this.settingsService.GetResource("DeleteProductText"),
                        this.settingsService.GetResource("DeleteItemTitle"),
                        this.settingsService.GetResource("DeleteItemButtonText"),
                        this.settingsService.GetResource("CancelButtonText"));
                if (response)
                {
                    this.dialogService.ShowProgress();
                    await this.localDataService.RemoveShoppingProduct(this.SelectedProduct.Id);
                    GetCustomproductLists();
                }
            }
            catch
            {
                await dialogService.ShowMessage(
                        this.settingsService.GetResource("LocaUnexpectedErrorMessage"),
                        this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Shared reload called after product changes. It queries local products by
        /// SelectedShoppingList.Id and passes them to ViewModelHelper to refill CustomProductLists.
        /// </summary>
        private async void GetCustomproductLists()
        {
            var shoppingProducts = await localDataService.GetShoppingProduct(this.SelectedShoppingList.Id);
            ViewModelHelper.SetCustomProductLists(this.CustomProductLists, shoppingProducts);
        }

        /// <summary>
        /// Validate ShoppingListPage Fields
        /// </summary>
        protected override void ValidateSelf()
        {
            // Both branches write under the same Name key, so the view shows a single name message
            // whichever entity is being edited.
            if (IsCustomShoppingList)
            {
                // A null or empty name gets the required message, a 51-character name gets the
                // length message, and a name of up to 50 characters passes.
                if (string.IsNullOrEmpty(this.SelectedShoppingList.Name))
                {
                    this.ValidationErrors["Name"] = this.settingsService.GetResource("FieldRequieredText");
                }
                else if (this.SelectedShoppingList.Name.Length > 50)
                {
                    this.ValidationErrors["Name"] = this.settingsService.GetResource("NameShoppingListLengthValidationText");
                }
            }
            else
            {
                // Product names follow the same limits as list names but use their own length
                // message.
                if (string.IsNullOrEmpty(this.SelectedProduct.Name))
                {
                    this.ValidationErrors["Name"] = this.settingsService.GetResource("FieldRequieredText");
                }
                else if (this.SelectedProduct.Name.Length > 50)
                {
                    this.ValidationErrors["Name"] = this.settingsService.GetResource("ShoppingProductLengthValidationText");
                }

                // A missing quantity returns at once, so the format check below never receives a
                // null string, which Regex.IsMatch would reject.
                if (string.IsNullOrEmpty(this.SelectedProduct.Quantity))
                {
                    this.ValidationErrors["Quantity"] = this.settingsService.GetResource("FieldRequieredText");
                    return;
                }
                else if (this.SelectedProduct.Quantity.Length > 4)
                {
                    this.ValidationErrors["Quantity"] = this.settingsService.GetResource("QuantityProductLengthValidationText");
                }

                // The format check runs even after a length failure and overwrites that message.
                // For example, "12345" is all digits and keeps the length message, while "12a45"
                // ends with the format message. Values such as "0" and "007" pass, because only
                // digits are required.
                if (!Regex.IsMatch(this.SelectedProduct.Quantity, "^[0-9]+$"))
                {
                    this.ValidationErrors["Quantity"] = this.settingsService.GetResource("QuantityProductFormatValidationText");
                }
            }
        }
    }
}

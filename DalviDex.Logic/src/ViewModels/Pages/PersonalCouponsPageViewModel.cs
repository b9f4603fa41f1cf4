/*
 * Lists the user's coupons from the API and opens one coupon's detail with a barcode. LoadCoupons
 * empties Coupons and then refills it from the response. A view sets SelectedCoupon first;
 * GetCouponDetail then renders that coupon's Code as a Code128 barcode stream and navigates to
 * CouponDetail. ShowMessage builds the overdue alert from the same coupon's ending date.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Helpers;
using DalviDex.Logic.ViewModels.Domain;
using DalviDex.Shared.Services.Contracts;

namespace DalviDex.Logic.ViewModels.Pages
{
    public class PersonalCouponsPageViewModel : ViewModelBase, Contracts.ViewModels.IPersonalCouponsPageViewModel
    {
        private ISettingsService settingsService;
        private IDialogService dialogService;
        private ILocalNavigationService navigationService;
        private IApiService apiService;
        private IBarcodeService barCodeService;

        /// <summary>
        /// The constructor sets this to an empty ContentViewModel, so ShowMessage has an object to
        /// read before any coupon is selected.
        /// </summary>
        private ContentViewModel selectedCoupon;
        /// <summary>
        /// GetCouponDetail writes this field directly, not through StreamBarcode's notifying
        /// setter.
        /// </summary>
        private Stream streamBarcode;

        /// <summary>
        /// PersonalCouponPageViewModel constructor
        /// </summary>
        /// <param name="settingsService"></param>
        /// <param name="dialogService"></param>
        /// <param name="apiService"></param>
        /// <param name="navigationService"></param>
        /// <param name="barCodeService"></param>
        public PersonalCouponsPageViewModel(ISettingsService settingsService, IDialogService dialogService, 
            IApiService apiService, ILocalNavigationService navigationService, IBarcodeService barCodeService)
        {
            this.settingsService = settingsService;
            this.dialogService = dialogService;
            this.apiService = apiService;
            this.navigationService = navigationService;
            this.barCodeService = barCodeService;

            Coupons = new ObservableCollection<ContentViewModel>();
            SelectedCoupon = new ContentViewModel();
        }

        /// <summary>
        /// Coupon's collection
        /// </summary>
        public ObservableCollection<ContentViewModel> Coupons { get; set; }

        /// <summary>
        /// SelectedCoupon property
        /// </summary>
        public ContentViewModel SelectedCoupon 
        { 
            get 
            {
                return selectedCoupon;
            }
            set
            {
                selectedCoupon = value;
            }
        }

        public Stream StreamBarcode
        {
            get
            {
                return streamBarcode;
            }
            set
            {
                // MvvmLight's Set raises PropertyChanged only when the stream instance changes.
                Set(ref streamBarcode, value);
            }
        }

        /// <summary>
        /// LoadCoupons
        /// </summary>
        public async Task LoadCoupons()
        {
            try
            {
                dialogService.ShowProgress();

                // The list is cleared before the request, so it stays empty after an API error or
                // an exception.
                Coupons.Clear();

                var response = await apiService.GetCoupons();

                // A null Result counts as success.
                if (response.Result != null && response.Result.HasErrors)
                {
                    await dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, settingsService), settingsService.GetResource("ApplicationName"));
                    // Returning here still runs the finally block, which hides the progress
                    // indicator.
                    return;
                }

                ViewModelHelper.SetCoupons(Coupons, response.Coupons);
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
        /// Navigate Command
        /// </summary>
        public ICommand NavigateCommand
        {
            get
            {
                return new RelayCommand<string>(Navigate);
            }
        }

        /// <summary>
        /// Navigate to the given page
        /// </summary>
        /// <param name="pageName"></param>
        void Navigate(string pageName)
        {
            navigationService.NavigateTo(pageName);
        }

        /// <summary>
        /// Show message
        /// </summary>
        public ICommand ShowMessageCommand
        {
            get
            {
                return new RelayCommand(ShowMessage);
            }
        }

        /// <summary>
        /// ShowMessage with the ending date
        /// </summary>
        async void ShowMessage()
        {
            // The resource text is used as a composite format string, with EndingDateTime as its
            // first argument.
            await dialogService.ShowMessage(string.Format(settingsService.GetResource("OverdueCouponAlertMessage"), SelectedCoupon.EndingDateTime)
                    , settingsService.GetResource("ApplicationName"));
        }

        /// <summary>
        /// Get coupon detail
        /// </summary>
        public async void GetCouponDetail()
        {
            try
            {
                dialogService.ShowProgress();
                // Spaces are removed from Code before encoding, so "12 34 56" becomes "123456";
                // 500 and 200 are passed as the size arguments.
                streamBarcode = barCodeService.ConvertImageStream(SelectedCoupon.Code.Replace(" ", string.Empty), 500, 200, Enumerations.BarcodeType.Code128);
                // Navigation happens only after the stream is built. Any exception while building
                // it, such as a null Code, shows the generic error and stays on the page.
                navigationService.NavigateTo("CouponDetail");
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

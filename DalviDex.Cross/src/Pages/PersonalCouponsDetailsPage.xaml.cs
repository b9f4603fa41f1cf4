using DalviDex.Logic.Contracts.ViewModels;
using CommonServiceLocator;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class PersonalCouponsDetailsPage : ContentPage
	{
		private IPersonalCouponsPageViewModel couponsPage;

		public PersonalCouponsDetailsPage()
		{
			InitializeComponent();
			couponsPage = ServiceLocator.Current.GetInstance<IPersonalCouponsPageViewModel>();
			// GetCouponDetail writes the barcode stream without a change notification, so the
			// image reads it here, as DetailRedemptionCodesPage does.
			Barcode.Source = ImageSource.FromStream(() => couponsPage.StreamBarcode);
		}
	}
}

using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.ViewModels.Domain;
using CommonServiceLocator;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class PersonalCouponsPage : ContentPage
	{
		public PersonalCouponsPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// GetCouponDetail builds the barcode of the selected coupon and opens its detail.
		/// </summary>
		private void OnCouponTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
			var couponsPage = ServiceLocator.Current.GetInstance<IPersonalCouponsPageViewModel>();
			couponsPage.SelectedCoupon = (ContentViewModel)e.Item;
			couponsPage.GetCouponDetail();
		}
	}
}

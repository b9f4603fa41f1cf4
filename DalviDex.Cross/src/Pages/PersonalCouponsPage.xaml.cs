using DalviDex.Logic.ViewModels.Domain;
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
		/// The tapped item opens its detail (ViewDetails, by its content type).
		/// </summary>
		private void OnCouponTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
			((ContentViewModel)e.Item).ViewDetailsCommand.Execute(null);
		}
	}
}

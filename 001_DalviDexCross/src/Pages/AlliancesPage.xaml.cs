using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.ViewModels.Domain;
using CommonServiceLocator;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class AlliancesPage : ContentPage
	{
		public AlliancesPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The tapped alliance becomes the redemption's selected content; GetAllianceDetail fills it
		/// and opens the redemption page.
		/// </summary>
		private void OnAllianceTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
			ServiceLocator.Current.GetInstance<IRedemptionPageViewModel>().SelectedRedemption = (ContentViewModel)e.Item;
			ServiceLocator.Current.GetInstance<IAlliancesPageViewModel>().GetAllianceDetail();
		}
	}
}

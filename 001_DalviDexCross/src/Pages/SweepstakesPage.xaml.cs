using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.ViewModels.Domain;
using CommonServiceLocator;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class SweepstakesPage : ContentPage
	{
		public SweepstakesPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The tapped sweepstake becomes the redemption's selected content; GetSweepstakeDetail fills
		/// it and opens the redemption page.
		/// </summary>
		private void OnSweepstakeTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
			ServiceLocator.Current.GetInstance<IRedemptionPageViewModel>().SelectedRedemption = (ContentViewModel)e.Item;
			ServiceLocator.Current.GetInstance<ISweepstakesPageViewModel>().GetSweepstakeDetail();
		}
	}
}

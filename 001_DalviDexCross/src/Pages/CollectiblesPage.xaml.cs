using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.ViewModels.Domain;
using CommonServiceLocator;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class CollectiblesPage : ContentPage
	{
		public CollectiblesPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// GetCollectibleCards loads the cards of the selected campaign and opens them.
		/// </summary>
		private void OnCollectibleTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
			var collectiblesPage = ServiceLocator.Current.GetInstance<ICollectiblesPageViewModel>();
			collectiblesPage.SelectedCollectible = (ContentViewModel)e.Item;
			collectiblesPage.GetCollectibleCards();
		}
	}
}

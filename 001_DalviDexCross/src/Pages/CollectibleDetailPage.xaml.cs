using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.ViewModels.Domain;
using CommonServiceLocator;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class CollectibleDetailPage : ContentPage
	{
		public CollectibleDetailPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// GetCollectibleProductDetail loads the selected product and opens its detail.
		/// </summary>
		private void OnProductTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
			var collectiblesPage = ServiceLocator.Current.GetInstance<ICollectiblesPageViewModel>();
			collectiblesPage.SelectedCollectibleProduct = (ContentViewModel)e.Item;
			collectiblesPage.GetCollectibleProductDetail();
		}
	}
}

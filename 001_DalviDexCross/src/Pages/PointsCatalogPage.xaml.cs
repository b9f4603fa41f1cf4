using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.ViewModels.Domain;
using CommonServiceLocator;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class PointsCatalogPage : ContentPage
	{
		public PointsCatalogPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// GetProductCatalog loads the selected product and opens its detail.
		/// </summary>
		private void OnProductTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
			var pointsCatalogPage = ServiceLocator.Current.GetInstance<IPointsCatalogPageViewModel>();
			pointsCatalogPage.SelectedPointCatalog = (ContentViewModel)e.Item;
			pointsCatalogPage.GetProductCatalog();
		}
	}
}

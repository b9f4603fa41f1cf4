using DalviDex.Logic.ViewModels.Domain;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class CustomProductsListPage : ContentPage
	{
		public CustomProductsListPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The product's own command checks or unchecks it and saves it.
		/// </summary>
		private void OnProductTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
			((ShoppingProductViewModel)e.Item).SelectCommand.Execute(null);
		}
	}
}

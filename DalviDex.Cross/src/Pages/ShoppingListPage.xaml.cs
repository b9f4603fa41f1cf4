using DalviDex.Logic.ViewModels.Domain;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class ShoppingListPage : ContentPage
	{
		public ShoppingListPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The list's own command selects it and opens its products.
		/// </summary>
		private void OnShoppingListTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
			((ShoppingListViewModel)e.Item).SelectCommand.Execute(null);
		}
	}
}

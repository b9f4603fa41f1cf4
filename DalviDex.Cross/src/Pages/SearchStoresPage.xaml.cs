using DalviDex.Logic.ViewModels.Domain;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class SearchStoresPage : ContentPage
	{
		public SearchStoresPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The store's own command selects it and opens its detail.
		/// </summary>
		private void OnStoreTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
			((StoreViewModel)e.Item).SelectCommand.Execute(null);
		}
	}
}

using DalviDex.Logic.ViewModels.Domain;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	/// <summary>
	/// The user's favourite promotions; a tap opens the promotion's detail.
	/// </summary>
	public partial class FavoritesPage : ContentPage
	{
		public FavoritesPage()
		{
			InitializeComponent();
		}

		void OnFavoriteTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
			((ContentViewModel)e.Item).ViewDetailsCommand.Execute("GeneralPromotionsList");
		}
	}
}

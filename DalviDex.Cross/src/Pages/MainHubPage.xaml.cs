using System;
using DalviDex.Logic.ViewModels.Domain;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	/// <summary>
	/// Home: the user's points, the informative events and the promotions.
	/// </summary>
	public partial class MainHubPage : ContentPage
	{
		public MainHubPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// A promotion opens its detail (general or personal, by its type).
		/// </summary>
		void OnPromotionTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
			((ContentViewModel)e.Item).ViewDetailsCommand.Execute("GeneralPromotionsList");
		}

		void OnPointsClicked(object sender, EventArgs e)
		{
			App.Navigator.PushAsync(new PointsMenuPage());
		}
	}
}

using DalviDex.Logic.ViewModels.Domain;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class PointsPage : ContentPage
	{
		public PointsPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The movement's own command selects it and opens the detail panel.
		/// </summary>
		private void OnMovementTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
			((TransactionViewModel)e.Item).ViewDetailsCommand.Execute(null);
		}
	}
}

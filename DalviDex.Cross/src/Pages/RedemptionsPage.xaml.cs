using DalviDex.Logic.ViewModels.Domain;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class RedemptionsPage : ContentPage
	{
		public RedemptionsPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The redemption's own command loads its detail and opens it.
		/// </summary>
		private void OnRedemptionTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
			((RedemptionViewModel)e.Item).ViewDetailsCommand.Execute(null);
		}
	}
}

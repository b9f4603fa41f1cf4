using DalviDex.Logic.ViewModels.Domain;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class RedemptionDetailsPage : ContentPage
	{
		public RedemptionDetailsPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The participation's own command builds its barcode and opens the code page.
		/// </summary>
		private void OnParticipationTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
			((ParticipationViewModel)e.Item).ViewDetailsCommand.Execute(null);
		}
	}
}

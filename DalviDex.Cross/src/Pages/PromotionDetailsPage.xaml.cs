using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	/// <summary>
	/// Detail of the selected promotion, with the favourite and terms actions.
	/// </summary>
	public partial class PromotionDetailsPage : ContentPage
	{
		public PromotionDetailsPage()
		{
			InitializeComponent();
		}
	}
}

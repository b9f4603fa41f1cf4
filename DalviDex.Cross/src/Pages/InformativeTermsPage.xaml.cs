using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	/// <summary>
	/// The programme's terms and conditions (the address received with the initial parameters).
	/// </summary>
	public partial class InformativeTermsPage : ContentPage
	{
		public InformativeTermsPage()
		{
			InitializeComponent();
		}
	}
}

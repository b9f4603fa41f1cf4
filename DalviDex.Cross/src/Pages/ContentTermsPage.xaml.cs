using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	/// <summary>
	/// Terms and conditions of one content (promotion, redemption, ...).
	/// </summary>
	public partial class ContentTermsPage : ContentPage
	{
		public ContentTermsPage()
		{
			InitializeComponent();
		}
	}
}

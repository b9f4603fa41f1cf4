using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	/// <summary>
	/// Welcome slides shown until the tutorial is skipped.
	/// </summary>
	public partial class WelcomeMelraniaPage : ContentPage
	{
		public WelcomeMelraniaPage()
		{
			InitializeComponent();
		}
	}
}

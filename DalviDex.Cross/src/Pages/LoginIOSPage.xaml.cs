using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	/// <summary>
	/// Sign-in with e-mail and password, and the forgot-password panel.
	/// </summary>
	public partial class LoginIOSPage : ContentPage
	{
		public LoginIOSPage()
		{
			InitializeComponent();
		}
	}
}

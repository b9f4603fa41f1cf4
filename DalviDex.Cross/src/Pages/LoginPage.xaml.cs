using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	/// <summary>
	/// Sign-in with e-mail and password, and the forgot-password panel.
	/// </summary>
	public partial class LoginPage : ContentPage
	{
		public LoginPage()
		{
			InitializeComponent();
		}
	}
}

using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	/// <summary>
	/// Sign-up form; registering goes on to the terms page.
	/// </summary>
	public partial class SignUpPage : ContentPage
	{
		public SignUpPage()
		{
			InitializeComponent();
		}
	}
}

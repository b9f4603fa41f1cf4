using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	/// <summary>
	/// Start page; App starts the loader view model, which then navigates to the first page.
	/// </summary>
	public partial class LoaderPage : ContentPage
	{
		public LoaderPage()
		{
			InitializeComponent();
		}
	}
}

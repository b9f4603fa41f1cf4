using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	/// <summary>
	/// Choice of the user's city.
	/// </summary>
	public partial class LocationSettingsPage : ContentPage
	{
		public LocationSettingsPage()
		{
			InitializeComponent();
		}
	}
}

/*
 * Page with no code of its own beyond loading its XAML.
 */
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class NotificationsSettingsPage : ContentPage
	{
		public NotificationsSettingsPage()
		{
			InitializeComponent();
		}
	}
}

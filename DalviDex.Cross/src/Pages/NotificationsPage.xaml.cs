using DalviDex.Logic.ViewModels.Domain;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class NotificationsPage : ContentPage
	{
		public NotificationsPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Only notifications that carry a detail open it, through the content's own command.
		/// </summary>
		private void OnNotificationTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
			var notification = (ContentViewModel)e.Item;
			if (notification.NotificationDetailsAvailable)
			{
				notification.ViewDetailsCommand.Execute("NotificationsList");
			}
		}
	}
}

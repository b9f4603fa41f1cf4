using DalviDex.Logic.ViewModels.Domain;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	/// <summary>
	/// The menu around the given page, which is shown in a navigation page that becomes
	/// App.Navigator, so the pages pushed later appear on it.
	/// </summary>
	public partial class MainNavigatorPage : FlyoutPage
	{
		public MainNavigatorPage(Page page)
		{
			InitializeComponent();
			NavigationPage.SetBackButtonTitle(page, "Atrás");
			App.Navigator = new NavigationPage(page);
			App.Navigator.BarBackgroundColor = (Color)Application.Current.Resources["NavigationBarColor"];
			App.Navigator.BarTextColor = (Color)Application.Current.Resources["NavigationBarTextColor"];
			Detail = App.Navigator;
		}

		void OnOptionTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
			IsPresented = false;
			((MenuItemViewModel)e.Item).NavigateCommand.Execute(null);
		}
	}
}

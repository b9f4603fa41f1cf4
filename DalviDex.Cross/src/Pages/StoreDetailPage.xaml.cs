/*
 * Page whose layout and bindings all come from its XAML.
 */
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class StoreDetailPage : ContentPage
	{
		public StoreDetailPage()
		{
			InitializeComponent();
		}
	}
}

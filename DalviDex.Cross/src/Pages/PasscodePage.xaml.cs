/*
 * Page whose layout and bindings all come from its XAML.
 */
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class PasscodePage : ContentPage
	{
		public PasscodePage()
		{
			InitializeComponent();
		}
	}
}

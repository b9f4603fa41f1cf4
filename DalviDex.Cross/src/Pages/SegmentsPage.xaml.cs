/*
 * A content page whose layout comes entirely from its XAML, loaded by InitializeComponent.
 */
using Xamarin.Forms;
using DalviDex.Cross.Controls;

namespace DalviDex.Cross.Pages
{
	public partial class SegmentsPage : ContentPage
	{
		public SegmentsPage()
		{
			InitializeComponent();
		}
	}
}

using Xamarin.Forms;
using DalviDex.Cross.Controls;
using DalviDex.Logic.Contracts.ViewModels;
using CommonServiceLocator;

namespace DalviDex.Cross.Pages
{
	public partial class SegmentsPage : ContentPage
	{
		/// <summary>
		/// Layout comes entirely from the XAML; the constructor only loads the segments first.
		/// </summary>
		public SegmentsPage()
		{
			// The view model has no change notification, so the segments are loaded before the
			// page binds to the list (filled when the answer arrives).
			ServiceLocator.Current.GetInstance<ISegmentsPageViewModel>().LoadSegments();
			InitializeComponent();
		}
	}
}

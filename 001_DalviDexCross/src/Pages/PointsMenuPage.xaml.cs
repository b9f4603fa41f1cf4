using DalviDex.Cross.Controls;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Entities.Services;
using CommonServiceLocator;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class PointsMenuPage : ExtendedContentPage
	{
		/// <summary>
		/// All layout and bindings come from the XAML that InitializeComponent loads.
		/// </summary>
		public PointsMenuPage()
		{
			InitializeComponent();
		}
	}
}

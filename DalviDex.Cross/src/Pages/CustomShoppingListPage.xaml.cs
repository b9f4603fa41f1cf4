using DalviDex.Logic.Contracts.ViewModels;
using CommonServiceLocator;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class CustomShoppingListPage : ContentPage
	{
		public CustomShoppingListPage()
		{
			InitializeComponent();
			// The recommended products have no command of their own; they load when the page opens.
			ServiceLocator.Current.GetInstance<IShoppingListPageViewModel>().LoadRecommendedProducts();
		}
	}
}

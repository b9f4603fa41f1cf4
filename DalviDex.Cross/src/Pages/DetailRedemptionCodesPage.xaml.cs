/*
 * Shows the barcode of the selected redemption from the redemptions view model, which the
 * constructor takes from the service locator.
 */
using DalviDex.Cross.Controls;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Entities.Resources;
using DalviDex.Logic.Entities.Services;
using CommonServiceLocator;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalviDex.Cross.Pages
{
	public partial class DetailRedemptionCodesPage : ContentPage
	{
		private IRedemptionsPageViewModel redemptionsPage;
		public DetailRedemptionCodesPage()
		{
			InitializeComponent();
			redemptionsPage = ServiceLocator.Current.GetInstance<IRedemptionsPageViewModel>();
			// FromStream keeps the lambda and calls it when the image loads, so SelectedRedemption
			// is read at that time and must be set by then.
			Barcode.Source = ImageSource.FromStream(() => redemptionsPage.SelectedRedemption.StreamBarcode);

		}
	}
}

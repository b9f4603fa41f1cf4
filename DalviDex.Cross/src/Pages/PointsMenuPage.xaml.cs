/*
 * A menu page whose list rows are menu item view models; tapping a row runs that item's navigation
 * command.
 */
using DalviDex.Cross.Controls;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Entities.Services;
using DalviDex.Logic.ViewModels.Domain;
using CommonServiceLocator;
using Xamarin.Forms;

namespace DalviDex.Cross.Pages
{
	public partial class PointsMenuPage : ExtendedContentPage
	{
		public PointsMenuPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clearing the selection first removes the row highlight. A tapped item that is not a
		/// MenuItemViewModel makes the cast throw.
		/// </summary>
		void OnOptionTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
			((MenuItemViewModel)e.Item).NavigateCommand.Execute(null);
		}
	}
}

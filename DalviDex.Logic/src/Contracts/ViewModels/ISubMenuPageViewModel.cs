/*
 * Contract exposing the menu option currently selected in a submenu view.
 */
using DalviDex.Logic.ViewModels.Domain;

namespace DalviDex.Logic.Contracts.ViewModels
{
	public interface ISubMenuPageViewModel
	{
        MenuItemViewModel SelectedOption { get; set; }
	}
}

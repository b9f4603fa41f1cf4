/*
 * Contract exposing one operation, LoadCities, for the location settings view model.
 */
using DalviDex.Logic.ViewModels.Domain;

namespace DalviDex.Logic.Contracts.ViewModels
{
	public interface ILocationSettingsPageViewModel
	{
        void LoadCities();
	}
}

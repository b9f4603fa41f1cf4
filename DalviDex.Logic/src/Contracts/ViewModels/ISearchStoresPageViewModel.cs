using System.Collections.Generic;
using DalviDex.Logic.ViewModels.Domain;

namespace DalviDex.Logic.Contracts.ViewModels
{
	/// <summary>
	/// Contract between the view and the view model for searching stores around a location.
	/// </summary>
	public interface ISearchStoresPageViewModel
	{
        /// <summary>
        /// Obtiene o establece todas las tiendas
        /// </summary>
        List<StoreViewModel> AllStores { get; set; }

        /// <summary>
        /// Obtiene o establece la ubicación actual
        /// </summary>
        LocationViewModel CurrentLocation { get; set; }
    }
}

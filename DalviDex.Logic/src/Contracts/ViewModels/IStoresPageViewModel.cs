using System.Collections.Generic;
using DalviDex.Logic.ViewModels.Domain;
using System.Threading.Tasks;

namespace DalviDex.Logic.Contracts.ViewModels
{
	/// <summary>
	/// Contract between the view and the view model for the store list and store detail.
	/// MetricsStoreDetail reports on SelectedStore.
	/// </summary>
	public interface IStoresPageViewModel
	{
        /// <summary>
        /// Obtiene o establece la tienda seleccionada
        /// </summary>
        StoreViewModel SelectedStore { get; set; }

        /// <summary>
        /// Obtiene o establece todas las tiendas
        /// </summary>
        List<StoreViewModel> AllStores { get; set; }

        /// <summary>
        /// Carga las tiendas
        /// </summary>
        Task LoadStores();

        /// <summary>
        /// Envía las métricas del detalle de la tienda
        /// </summary>
        void MetricsStoreDetail();
	}
}

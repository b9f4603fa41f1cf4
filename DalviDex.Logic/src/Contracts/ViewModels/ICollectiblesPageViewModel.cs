using DalviDex.Logic.ViewModels.Domain;
using System;
using System.Threading.Tasks;

namespace DalviDex.Logic.Contracts.ViewModels
{
    /// <summary>
    /// Contract between the view and the view model for collectible campaigns. The Get methods read
    /// the selected properties, so set SelectedCollectible or SelectedCollectibleProduct first.
    /// </summary>
    public interface ICollectiblesPageViewModel
    {
        /// <summary>
        /// Obtiene o establece la fecha inicial de la sesión
        /// </summary>
        DateTime SessionStartTime { get; set; }

        /// <summary>
        /// Carga la lista de coleccionables
        /// </summary>
        void LoadCollectibles();

        /// <summary>
        /// Obtiene o establece el coleccionable seleccionado
        /// </summary>
        ContentViewModel SelectedCollectible { get; set; }
        
        /// <summary>
        /// Obtiene el detalle de la campaña/coleccionable
        /// </summary>
        void GetCollectibleDetail();

        /// <summary>
        /// Obtiene el detalle del producto/carta seleccionada
        /// </summary>
        Task GetCollectibleCards();
        
        /// <summary>
        /// Obtiene los coleccionables seleccionados
        /// </summary>
        ContentViewModel SelectedCollectibleProduct { get; set; }
        
        /// <summary>
        /// Obtiene el detalle de un producto de la campaña
        /// </summary>
        void GetCollectibleProductDetail();

        /// <summary>
        /// Envía las métricas del detalle de la campaña de coleccionables
        /// </summary>
        void DetailMetricsOfTheCollectibleCampaign();

        /// <summary>
        /// Envía las métricas del detalle del producto de la campaña
        /// </summary>
        void MetricsOfTheProductCampaign();
    }
}

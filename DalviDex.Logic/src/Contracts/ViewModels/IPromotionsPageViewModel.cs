namespace DalviDex.Logic.Contracts.ViewModels
{
    using System.Collections.ObjectModel;
    using DalviDex.Logic.ViewModels.Domain;
    using System.Threading.Tasks;

    /// <summary>
    /// Contract between the view and the view model for general and personal promotions and
    /// informative events.
    /// </summary>
    public interface IPromotionsPageViewModel
    {
        /// <summary>
        /// Obtener o establcer la lista de eventos informativos.
        /// </summary>
        ObservableCollection<ContentViewModel> InformativeEvents { get; set; }
        /// <summary>
        /// Read-only here, so the view cannot replace the collection; it only observes changes to
        /// it.
        /// </summary>
        ObservableCollection<ContentViewModel> Promotions { get; }

        /// <summary>
        /// Obtener o establcer la promoción seleccionada
        /// </summary>
        ContentViewModel SelectedPromotion { get; set; }

        /// <summary>
        /// Obtiene o establece el tipo de la promoción seleccionada
        /// </summary>
        string SelectedPromotionType { get; set; }

        /// <summary>
        /// Obtener el detalle de una promoción.
        /// </summary>
        void GetPromotionDetail();

        /// <summary>
        /// Recarga la promoción cuando el dispositivo queda sin conexión a internet
        /// </summary>
        void ReloadPromotion();

        /// <summary>
        /// Obtiene las promociones
        /// </summary>
        Task GetGeneralPromotions(bool fromStart);

        /// <summary>
        /// Obtiene el detalle de la promoción.
        /// </summary>
        void GetPersonalPromotionDetail();

        /// <summary>
        /// Métricas del detalle de una promoción.
        /// </summary>
        void MetricsGeneralPromotionsDetail();

        /// <summary>
        /// Métricas del detalle de un evento informativo.
        /// </summary>
        void MetricsGeneralAnnouncementeDetail();
    }
}

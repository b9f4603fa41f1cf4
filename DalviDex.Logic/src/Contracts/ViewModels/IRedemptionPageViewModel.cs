using DalviDex.Logic.ViewModels.Domain;

namespace DalviDex.Logic.Contracts.ViewModels
{
    /// <summary>
    /// Contract between the view and the view model for the redemption steps of the selected
    /// content.
    /// </summary>
    public interface IRedemptionPageViewModel
    {
        /// <summary>
        /// Obtiene o establece el titulo del paso a mostrar
        /// </summary>
        string RedemptionCodesTitle { get; set; }
        
        /// <summary>
        /// Obtiene o establece el texto que aparece cuando hay mas de un código a canjear
        /// </summary>
        string RedemptionQuantityText { get; set; }

        /// <summary>
        /// Obtiene o establece el texto que aparece cuando el canje se basa en los puntos utilizados
        /// </summary>
        string PointsByRedemptionText { get; set; }

        /// <summary>
        /// Obtiene o establece true si la opción "Usar el mismo valor para todos" debe estar visible
        /// </summary>
        bool HasUseSameValueOption { get; set; }

        /// <summary>
        /// Obtiene el contenido seleccionado para el canje
        /// </summary>
        ContentViewModel SelectedRedemption { get; set; }

        /// <summary>
        /// Inicializa la página
        /// </summary>
        void Initialize();
    }
}

namespace DalviDex.Logic.Contracts.ViewModels
{
    using DalviDex.Logic.Models;
    using DalviDex.Logic.ViewModels.Domain;

    /// <summary>
    /// Interface que define el contrato entre la vista y el modelo de vista
    /// correspondiente a las promociones favoritas.
    /// </summary>
    public interface IFavoritePromotionsPageViewModel
    {
        /// <summary>
        /// Carga las promociones favoritas del usuario
        /// </summary>
        void LoadFavorites();
    }
}

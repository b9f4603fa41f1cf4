namespace DalviDex.Logic.Contracts.ViewModels
{
    using DalviDex.Logic.ViewModels.Domain;

    /// <summary>
    /// Interface que define el contrato entre el View y el ViewModel de canjes pendientes
    /// y vencidos
    /// </summary>
    public interface IRedemptionsPageViewModel
    {
        /// <summary>
        /// Obtiene o establece el estado del popup de confirnmación
        /// de envio de correo
        /// </summary>
        bool IsSendEmailPopUpOpen { get; set; }
        
        /// <summary>
        /// Obtiene o establece el canje seleccionado
        /// </summary>
        RedemptionViewModel SelectedRedemption { get; set; }
        
        /// <summary>
        /// Carga la lista de canjes pendientes y vencidos
        /// </summary>
        void LoadPendingRedemptions();
    }
}

namespace DalviDex.Logic.Contracts.ViewModels
{
    using System;

    /// <summary>
    /// Interface que define el contrato entre la vista y el modelo de vista
    /// correspondiente a las alianzas.
    /// </summary>
    public interface IAlliancesPageViewModel
    {
        /// <summary>
        /// Obtiene o establece la fecha inicial de la sesión.
        /// </summary>
        DateTime SessionStartTime { get; set; }

        /// <summary>
        /// Obtiene las alianzas
        /// </summary>
        void LoadAlliances();

        /// <summary>
        /// Obtiene es el detalle de una alianza.
        /// </summary>
        void GetAllianceDetail();
    }
}

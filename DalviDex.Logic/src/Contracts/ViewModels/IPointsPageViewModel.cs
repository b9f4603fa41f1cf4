namespace DalviDex.Logic.Contracts.ViewModels
{
    using DalviDex.Logic.ViewModels.Domain;
    using System.Threading.Tasks;

    /// <summary>
    /// Interface que define el contrato entre el View y el ViewModel de Puntos.
    /// </summary>
    public interface IPointsPageViewModel
    {
        /// <summary>
        /// Transaction chosen from the list, shown in the detail view.
        /// </summary>
        TransactionViewModel SelectedMovement { get; set; }

        /// <summary>
        /// Whether the detail of SelectedMovement is open.
        /// </summary>
        bool IsDetailOpened { get; set; }
        /// <summary>
        /// Loads the point transactions for the participant.
        /// </summary>
        Task LoadMovements();

        /// <summary>
        /// Permite enviar las metricas de los puntos.
        /// </summary>
        void MetricsPointsPage();
    }
}

namespace DalviDex.Logic.Contracts.ViewModels
{
    /// <summary>
    /// Interace que define el contrafto entre la vista y el viewmodel.
    /// </summary>
    public interface ISegmentsPageViewModel
    {
        /// <summary>
        /// Carga los segmentos del participante.
        /// </summary>
        void LoadSegments();
    }
}

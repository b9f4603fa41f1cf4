namespace DalviDex.Logic.Contracts.ViewModels
{
    /// <summary>
    /// Interface para comunicar la vista con el viewmodel de los
    /// términos y condiciones.
    /// </summary>
    public interface IContentTermsPageViewModel
    {
        /// <summary>
        /// Obtiene y establece los términos y condiciones a mostrar
        /// </summary>
        string TermsAndConditions { get; set; }

        /// <summary>
        /// Obtiene y establece el titulo de la página a mostrar
        /// </summary>
        string PageTitle { get; set; }

        /// <summary>
        /// Método para abrir los términos y condiciones
        /// </summary>
        void OpenTerms(string page);
    }
}

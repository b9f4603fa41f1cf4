namespace DalviDex.Logic.Enumerations
{
    /// <summary>
    /// Enumeración para saber el tipo de página a mostrar del TermsPage.
    /// </summary>
    public enum TermsContext
    {
        /// <summary>
        /// Login.
        /// </summary>
        Login = 0,
        
      /// <summary>
      /// Registro.
      /// </summary>
        Register = 1
    }
}

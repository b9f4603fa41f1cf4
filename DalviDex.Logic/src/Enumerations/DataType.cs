namespace DalviDex.Logic.Enumerations
{
    /// <summary>
    /// Tipo de dato en el acumulado.
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// Tipo de dato númerico.
        /// </summary>
        Numeric = 1,

        /// <summary>
        /// Tipo de dato alfanumerico.
        /// </summary>
        Alphanumeric = 2
    }
}

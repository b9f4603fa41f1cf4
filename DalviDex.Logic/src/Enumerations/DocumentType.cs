namespace DalviDex.Logic.Enumerations
{
    /// <summary>
    /// Tipos de documento de identificación
    /// </summary>
    public enum DocumentType
    {
        /// <summary>
        /// Sin tipo de documento
        /// </summary>
        None = 0,

        /// <summary>
        /// Tarjeta de idnetidad
        /// </summary>
        IdentityCard = 1,

        /// <summary>
        /// Cédula de extranjería
        /// </summary>
        IdentityCardForeigners = 3
    }
}

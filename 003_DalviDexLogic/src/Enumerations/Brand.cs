namespace DalviDex.Logic.Enumerations
{
    /// <summary>
    /// Enumerador para clasificar las marcas de las tiendas.
    /// </summary>
    public enum Brand
    {
        /// <summary>
        /// Exito is 0, so an unset Brand reads as Exito.
        /// </summary>
        Exito = 0,

        /// <summary>
        /// Marca Melrania.
        /// </summary>
        Melrania = 1
    }
}

namespace DalviDex.Logic.Enumerations
{
    /// <summary>
    /// Enumerador para clasificar las marcas de las tiendas.
    /// </summary>
    public enum Brand
    {
        /// <summary>
        /// Zalvenex is 0, so an unset Brand reads as Zalvenex.
        /// </summary>
        Zalvenex = 0,

        /// <summary>
        /// Marca Melrania.
        /// </summary>
        Melrania = 1
    }
}

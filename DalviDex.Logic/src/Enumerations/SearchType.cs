namespace DalviDex.Logic.Enumerations
{
    /// <summary>
    /// Tipo de búsqueda para tiendas recomendadas
    /// </summary>
    public enum SearchType
    {
        /// <summary>
        /// Búsqueda por ciudad
        /// </summary>
        City = 0,

        /// <summary>
        /// Búsqueda por servicio
        /// </summary>
        Service = 1
    }
}

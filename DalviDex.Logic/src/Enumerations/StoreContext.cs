namespace DalviDex.Logic.Enumerations
{
	/// <summary>
	/// Tipo de contenido de la tienda
	/// </summary>
	public enum StoreContext
	{
        /// <summary>
        /// Horarios de la tienda
        /// </summary>
        Schedules = 0,

        /// <summary>
        /// Servicios de la tienda
        /// </summary>
        Services = 1
	}
}

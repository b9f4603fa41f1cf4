namespace DalviDex.Logic.Enumerations
{
	/// <summary>
	/// Context de la vista para guardar la ciudad del participante.
	/// </summary>
	public enum SelectCityContext
	{
        /// <summary>
        /// Sin definición.
        /// </summary>
        None = 0,
        /// <summary>
        /// Registro del participante.
        /// </summary>
        Login = 1,
        /// <summary>
        /// Modificación de la ciudad.
        /// </summary>
        Reregistry = 2,

        /// <summary>
        /// Página de tiendas
        /// </summary>
        StorePage = 3,
	}
}

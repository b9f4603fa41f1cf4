namespace DalviDex.Logic.Models
{
	/// <summary>
	/// El tipo de error
	/// </summary>
	public enum GeolocationError
	{
		/// <summary>
		/// Posición no disponible.
		/// </summary>
		PositionUnavailable,

		/// <summary>
		/// No autorizado.
		/// </summary>
		Unauthorized
	}
}

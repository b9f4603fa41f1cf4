using System;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Datos del evento de error de geolocalización
	/// </summary>
	public class PositionErrorEventArgs : EventArgs
	{
		public PositionErrorEventArgs(GeolocationError error)
		{
			Error = error;
		}

		public GeolocationError Error { get; private set; }
	}
}

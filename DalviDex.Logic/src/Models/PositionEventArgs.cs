using System;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Datos del evento de cambio de posición
	/// </summary>
	public class PositionEventArgs : EventArgs
	{
		public PositionEventArgs(Position position)
		{
			Position = position;
		}

		public Position Position { get; private set; }
	}
}

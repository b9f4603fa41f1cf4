namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Posición del dispositivo
	/// </summary>
	public class Position
	{
		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}
}

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Point around which stores are requested.
	/// </summary>
	public class SearchParameters
    {
		public double Latitude { get; set; }
		public double Longitude { get; set; }
    }
}

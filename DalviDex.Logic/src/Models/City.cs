/*
 * Holds a city as Newtonsoft.Json reads it from the service, with an integer id and double
 * coordinates.
 */
using Newtonsoft.Json;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// City as the service sends it.
	/// </summary>
	public class City
    {
		[JsonProperty(PropertyName = "id")]
		public int Id { get; set; }

		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }

		[JsonProperty(PropertyName = "latitude")]
		public double Latitude { get; set; }

		[JsonProperty(PropertyName = "longitude")]
		public double Longitude { get; set; }
    }
}

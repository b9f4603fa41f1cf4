/*
 * Describes a client segment read from the service's JSON, each property bound by its JsonProperty
 * name.
 */
using Newtonsoft.Json;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Client segment (client type).
	/// </summary>
	public class Segment
    {
		[JsonProperty(PropertyName = "id")]
		public int Id { get; set; }

		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }

		[JsonProperty(PropertyName = "range")]
		public string Range { get; set; }

		[JsonProperty(PropertyName = "description")]
		public string Description { get; set; }
    }
}

/*
 * Describes a store as the service's JSON sends it, with the services array and the type object
 * deserialized into StoreService and StoreType instances.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Store (dependency) with its services and type.
	/// </summary>
	public class Store
    {
		[JsonProperty(PropertyName = "id")]
		public int Id { get; set; }

		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }

		[JsonProperty(PropertyName = "address")]
		public string Address { get; set; }

		[JsonProperty(PropertyName = "phone")]
		public string Phone { get; set; }

		[JsonProperty(PropertyName = "schedules")]
		public string Schedules { get; set; }

		[JsonProperty(PropertyName = "alwaysOpen")]
		public bool AlwaysOpen { get; set; }

		/// <summary>
		/// Id of the store's city.
		/// </summary>
		[JsonProperty(PropertyName = "city")]
		public int City { get; set; }

		[JsonProperty(PropertyName = "latitude")]
		public double Latitude { get; set; }

		[JsonProperty(PropertyName = "longitude")]
		public double Longitude { get; set; }

		/// <summary>
		/// Left null, not an empty list, when the JSON has no services field.
		/// </summary>
		[JsonProperty(PropertyName = "services")]
		public List<StoreService> Services { get; set; }

		/// <summary>
		/// Null when the JSON has no type object.
		/// </summary>
		[JsonProperty(PropertyName = "type")]
		public StoreType Type { get; set; }
    }
}

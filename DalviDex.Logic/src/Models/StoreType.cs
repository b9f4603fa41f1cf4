using Newtonsoft.Json;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Type of a store.
	/// </summary>
	public class StoreType
    {
		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }
    }
}

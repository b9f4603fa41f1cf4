using Newtonsoft.Json;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Service offered by a store.
	/// </summary>
	public class StoreService
    {
		[JsonProperty(PropertyName = "service")]
		public string Service { get; set; }
    }
}

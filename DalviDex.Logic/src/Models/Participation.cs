using Newtonsoft.Json;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Code of a redemption, with the value the user typed for it.
	/// </summary>
	public class Participation
    {
		[JsonProperty(PropertyName = "code")]
		public string Code { get; set; }

		[JsonProperty(PropertyName = "value")]
		public string Value { get; set; }
    }
}

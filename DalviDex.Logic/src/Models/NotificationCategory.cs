using Newtonsoft.Json;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Category the user can choose for notifications.
	/// </summary>
	public class NotificationCategory
    {
		[JsonProperty(PropertyName = "idCategory")]
		public int IdCategory { get; set; }

		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }
    }
}

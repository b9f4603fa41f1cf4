/*
 * Records one point movement read from the service's JSON.
 */
using Newtonsoft.Json;
using System;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Point movement of the user.
	/// </summary>
	public class Transaction
    {
		[JsonProperty(PropertyName = "id")]
		public string Id { get; set; }

		[JsonProperty(PropertyName = "date")]
		public DateTime Date { get; set; }

		[JsonProperty(PropertyName = "concept")]
		public string Concept { get; set; }

		[JsonProperty(PropertyName = "shop")]
		public string Shop { get; set; }

		[JsonProperty(PropertyName = "points")]
		public int Points { get; set; }

		/// <summary>
		/// Nullable, so a missing or null extraPoints field stays null instead of turning into 0.
		/// </summary>
		[JsonProperty(PropertyName = "extraPoints")]
		public int? ExtraPoints { get; set; }
    }
}

/*
 * Holds one raffle read from the service's JSON: its texts, image, points cost, raffle type and
 * sharing links, each bound by its JsonProperty name.
 */
using Newtonsoft.Json;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Raffle the user can join with points.
	/// </summary>
	public class Sweepstake
    {
		[JsonProperty(PropertyName = "id")]
		public string Id { get; set; }

		[JsonProperty(PropertyName = "title")]
		public string Title { get; set; }

		[JsonProperty(PropertyName = "subtitle")]
		public string Subtitle { get; set; }

		[JsonProperty(PropertyName = "description")]
		public string Description { get; set; }

		[JsonProperty(PropertyName = "image")]
		public string Image { get; set; }

		/// <summary>
		/// A missing pointsValue field leaves 0.
		/// </summary>
		[JsonProperty(PropertyName = "pointsValue")]
		public int PointsValue { get; set; }

		/// <summary>
		/// 1 means the user picks the raffle numbers.
		/// </summary>
		[JsonProperty(PropertyName = "raffleType")]
		public int RaffleType { get; set; }

		[JsonProperty(PropertyName = "isFeatured")]
		public bool IsFeatured { get; set; }

		/// <summary>
		/// Bound from "link", not from "externalLink" as in Product and Promotion, so the same
		/// content uses a different wire name here.
		/// </summary>
		[JsonProperty(PropertyName = "link")]
		public string Link { get; set; }

		[JsonProperty(PropertyName = "socialNetworksLink")]
		public string SocialNetworksLink { get; set; }

		[JsonProperty(PropertyName = "socialNetworksMessage")]
		public string SocialNetworksMessage { get; set; }

		[JsonProperty(PropertyName = "termsConditions")]
		public string TermsConditions { get; set; }
    }
}

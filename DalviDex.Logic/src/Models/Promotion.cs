/*
 * Holds a general promotion or carousel event read from the service's JSON. The JsonProperty
 * names, not the C# names, decide the binding, which is why the lowercase startDate and
 * contentType properties still fill from their fields.
 */
using Newtonsoft.Json;
using System;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// General promotion or carousel event as the service sends it.
	/// </summary>
	public class Promotion
    {
		[JsonProperty(PropertyName = "id")]
		public string Id { get; set; }

		[JsonProperty(PropertyName = "title")]
		public string Title { get; set; }

		[JsonProperty(PropertyName = "subtitle")]
		public string Subtitle { get; set; }

		[JsonProperty(PropertyName = "content")]
		public string Content { get; set; }

		[JsonProperty(PropertyName = "image")]
		public string Image { get; set; }

		[JsonProperty(PropertyName = "externalLink")]
		public string ExternalLink { get; set; }

		[JsonProperty(PropertyName = "socialNetworksLink")]
		public string SocialNetworksLink { get; set; }

		[JsonProperty(PropertyName = "socialNetworksMessage")]
		public string SocialNetworksMessage { get; set; }

		[JsonProperty(PropertyName = "termsConditions")]
		public string TermsConditions { get; set; }

		/// <summary>
		/// Newtonsoft.Json parses the date string; when the field is absent the value stays
		/// default(DateTime), and startDate below behaves the same way.
		/// </summary>
		[JsonProperty(PropertyName = "endDate")]
		public DateTime EndDate { get; set; }

		[JsonProperty(PropertyName = "startDate")]
		public DateTime startDate { get; set; }

		/// <summary>
		/// Numeric ContentType value; callers cast it.
		/// </summary>
		[JsonProperty(PropertyName = "contentType")]
		public int contentType { get; set; }

		[JsonProperty(PropertyName = "isFeatured")]
		public bool IsFeatured { get; set; }
    }
}

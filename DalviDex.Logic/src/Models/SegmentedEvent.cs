/*
 * Carries a personal promotion from the service's JSON. Unlike Promotion it has no startDate or
 * contentType property, so those fields, if the JSON sends them, are skipped during
 * deserialization.
 */
using Newtonsoft.Json;
using System;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Promotion for the user's segments (personal promotion).
	/// </summary>
	public class SegmentedEvent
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
		/// Stays default(DateTime) when the JSON has no endDate field.
		/// </summary>
		[JsonProperty(PropertyName = "endDate")]
		public DateTime EndDate { get; set; }

		[JsonProperty(PropertyName = "isFeatured")]
		public bool IsFeatured { get; set; }
    }
}

/*
 * Holds one product as a data object for Newtonsoft.Json, mapping each property to the JSON key in
 * its attribute. Several property names differ from their keys, so the attribute, not the property
 * name, decides what is read and written.
 */
using Newtonsoft.Json;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Product implemented as a model
	/// </summary>
	public class ProductCollectible
    {
		[JsonProperty(PropertyName = "id")]
		public string Id { get; set; }

		[JsonProperty(PropertyName = "title")]
		public string Title { get; set; }

		[JsonProperty(PropertyName = "subtitle")]
		public string Subtitle { get; set; }

		/// <summary>
		/// This is read from the key "description", not "content". Renaming the property keeps the
		/// mapping, but changing PropertyName breaks it.
		/// </summary>
		[JsonProperty(PropertyName = "description")]
		public string Content { get; set; }

		[JsonProperty(PropertyName = "pointsValue")]
		public int PointsValue { get; set; }

		[JsonProperty(PropertyName = "image")]
		public string Image { get; set; }

		[JsonProperty(PropertyName = "termsConditions")]
		public string TermsConditions { get; set; }

		[JsonProperty(PropertyName = "socialNetworkText")]
		public string SocialNetworkText { get; set; }

		[JsonProperty(PropertyName = "socialNetworksLink")]
		public string SocialNetworksLink { get; set; }

		[JsonProperty(PropertyName = "link")]
		public string ExternalLink { get; set; }

		[JsonProperty(PropertyName = "highlighted")]
		public bool IsFeatured { get; set; }

		[JsonProperty(PropertyName = "stickersValue")]
		public int StickersValue { get; set; }
    }
}

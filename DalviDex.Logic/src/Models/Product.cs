/*
 * Carries one points-catalogue product as the service's JSON sends it. Each JsonProperty attribute
 * ties a camelCase wire name to a property, so renaming a property keeps deserialization working
 * as long as its attribute stays.
 */
using Newtonsoft.Json;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Product of the points catalogue.
	/// </summary>
	public class Product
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

		/// <summary>
		/// A missing pointsValue field leaves 0, and a missing isFeatured leaves false.
		/// </summary>
		[JsonProperty(PropertyName = "pointsValue")]
		public int PointsValue { get; set; }

		[JsonProperty(PropertyName = "termsConditions")]
		public string TermsConditions { get; set; }

		[JsonProperty(PropertyName = "socialNetworkText")]
		public string SocialNetworkText { get; set; }

		[JsonProperty(PropertyName = "socialNetworksLink")]
		public string SocialNetworksLink { get; set; }

		[JsonProperty(PropertyName = "externalLink")]
		public string ExternalLink { get; set; }

		[JsonProperty(PropertyName = "isFeatured")]
		public bool IsFeatured { get; set; }
    }
}

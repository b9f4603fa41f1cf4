/*
 * Holds one collectible campaign as Newtonsoft.Json reads it, each property mapped to its JSON key
 * by JsonProperty. Album-related data is kept separately from the main image: ImageStickers and
 * StickersByPage.
 */
using Newtonsoft.Json;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Collectible (continuity) campaign with its sticker album.
	/// </summary>
	public class Collectible
    {
		[JsonProperty(PropertyName = "id")]
		public string Id { get; set; }

		[JsonProperty(PropertyName = "index")]
		public int Index { get; set; }

		[JsonProperty(PropertyName = "title")]
		public string Title { get; set; }

		[JsonProperty(PropertyName = "subtitle")]
		public string Subtitle { get; set; }

		[JsonProperty(PropertyName = "content")]
		public string Content { get; set; }

		[JsonProperty(PropertyName = "image")]
		public string Image { get; set; }

		[JsonProperty(PropertyName = "termsConditions")]
		public string TermsConditions { get; set; }

		[JsonProperty(PropertyName = "isFeatured")]
		public bool IsFeatured { get; set; }

		[JsonProperty(PropertyName = "imageStickers")]
		public string ImageStickers { get; set; }

		/// <summary>
		/// A plain int; zero or negative values are not rejected here.
		/// </summary>
		[JsonProperty(PropertyName = "stickersByPage")]
		public int StickersByPage { get; set; }

		[JsonProperty(PropertyName = "socialNetworksLink")]
		public string SocialNetworksLink { get; set; }

		[JsonProperty(PropertyName = "socialNetworksMessage")]
		public string SocialNetworksMessage { get; set; }

		/// <summary>
		/// A separate key from socialNetworksLink; both are kept as plain strings with no URI
		/// parsing.
		/// </summary>
		[JsonProperty(PropertyName = "externalLink")]
		public string ExternalLink { get; set; }
    }
}

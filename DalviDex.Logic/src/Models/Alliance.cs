/*
 * Holds one alliance as Newtonsoft.Json reads it, each property mapped to its JSON key by
 * JsonProperty. The last four properties together describe an optional code entry: whether it is
 * asked for, its DataType, its length and its field label.
 */
using DalviDex.Logic.Enumerations;
using Newtonsoft.Json;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Partner alliance that can be redeemed with points.
	/// </summary>
	public class Alliance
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

		[JsonProperty(PropertyName = "pointsValue")]
		public int PointsValue { get; set; }

		[JsonProperty(PropertyName = "termsConditions")]
		public string TermsConditions { get; set; }

		[JsonProperty(PropertyName = "isFeatured")]
		public bool IsFeatured { get; set; }

		/// <summary>
		/// The JSON key is spelled "reedemable", and the attribute must match the payload key
		/// exactly.
		/// </summary>
		[JsonProperty(PropertyName = "reedemable")]
		public bool Reedemable { get; set; }

		[JsonProperty(PropertyName = "link")]
		public string Link { get; set; }

		[JsonProperty(PropertyName = "socialNetworksLink")]
		public string SocialNetworksLink { get; set; }

		[JsonProperty(PropertyName = "socialNetworksMessage")]
		public string SocialNetworksMessage { get; set; }

		/// <summary>
		/// True when the user must type one code per redeemed unit.
		/// </summary>
		[JsonProperty(PropertyName = "additionalInformation")]
		public bool AdditionalInformation { get; set; }

		/// <summary>
		/// Read into the DataType enumeration by Newtonsoft.Json.
		/// </summary>
		[JsonProperty(PropertyName = "additionalInformationDataType")]
		public DataType AdditionalInformationDataType { get; set; }

		[JsonProperty(PropertyName = "additionalInformationFieldLength")]
		public int AdditionalInformationFieldLength { get; set; }

		[JsonProperty(PropertyName = "additionalInformationFieldName")]
		public string AdditionalInformationFieldName { get; set; }
    }
}

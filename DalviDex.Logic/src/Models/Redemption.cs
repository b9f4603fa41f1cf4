/*
 * Describes one redemption as a data object for Newtonsoft.Json, with most properties bound to
 * JSON keys by attribute and two of them typed as project enums.
 */
using DalviDex.Logic.Enumerations;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Reemption modal to be used
	/// </summary>
	public class Redemption
    {
		[JsonProperty(PropertyName = "idRedemption")]
		public string Id { get; set; }

		[JsonProperty(PropertyName = "idConcept")]
		public int IdConcept { get; set; }

		[JsonProperty(PropertyName = "descriptionConcept")]
		public string Description { get; set; }

		[JsonProperty(PropertyName = "nameConcept")]
		public string NameConcept { get; set; }

		[JsonProperty(PropertyName = "nameAllied")]
		public string NameAllied { get; set; }

		[JsonProperty(PropertyName = "dateExpire")]
		public DateTime DateExpire { get; set; }

		/// <summary>
		/// The integer from idConceptType is converted to the ContentType enum. By default Json.NET
		/// does not reject numbers that match no declared member.
		/// </summary>
		[JsonProperty(PropertyName = "idConceptType")]
		public ContentType ConceptType { get; set; }

		[JsonProperty(PropertyName = "dateRedemption")]
		public DateTime DateRedemption { get; set; }

		[JsonProperty(PropertyName = "quantity")]
		public int Quantity { get; set; }

		[JsonProperty(PropertyName = "totalPoints")]
		public int TotalPoints { get; set; }

		/// <summary>
		/// Like the last four members, this has no JsonProperty attribute, so it binds by its own
		/// property name, matched case-insensitively on read and written under that name.
		/// </summary>
		public string Image { get; set; }

		[JsonProperty(PropertyName = "idBarcodeType")]
		public BarcodeType BarcodeType { get; set; }

		[JsonProperty(PropertyName = "toExpire")]
		public bool ToExpire { get; set; }

		[JsonProperty(PropertyName = "terms")]
		public string Terms { get; set; }

		[JsonProperty(PropertyName = "code")]
		public string Code { get; set; }

		public bool AdditionalInformation { get; set; }

		public string AdditionalInformationFieldName { get; set; }

		/// <summary>
		/// A missing key leaves this null, not an empty list, and the same holds for Numbers.
		/// </summary>
		public List<Participation> Codes { get; set; }

		public List<int> Numbers { get; set; }
	}
}

using Newtonsoft.Json;
using System;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Personal coupon of the user.
	/// </summary>
	public class Coupon
    {
		[JsonProperty(PropertyName = "shop")]
		public string Shop { get; set; }

		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }

		/// <summary>
		/// Shown as sent, so a number or a text both fit.
		/// </summary>
		[JsonProperty(PropertyName = "value")]
		public string Value { get; set; }

		[JsonProperty(PropertyName = "code")]
		public string Code { get; set; }

		[JsonProperty(PropertyName = "shortCode")]
		public string ShortCode { get; set; }

		[JsonProperty(PropertyName = "startDateEmission")]
		public DateTime StartDateEmission { get; set; }

		[JsonProperty(PropertyName = "endDateRedemption")]
		public DateTime EndDateRedemption { get; set; }

		[JsonProperty(PropertyName = "toExpire")]
		public bool ToExpire { get; set; }

		/// <summary>
		/// Numeric CouponType value; callers cast it.
		/// </summary>
		[JsonProperty(PropertyName = "couponType")]
		public int CouponType { get; set; }

		[JsonProperty(PropertyName = "frontImage")]
		public string FrontImage { get; set; }

		[JsonProperty(PropertyName = "backImage")]
		public string BackImage { get; set; }

		[JsonProperty(PropertyName = "terms")]
		public string Terms { get; set; }

		/// <summary>
		/// "S" or "M".
		/// </summary>
		[JsonProperty(PropertyName = "imageSize")]
		public string ImageSize { get; set; }
    }
}

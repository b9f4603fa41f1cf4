/*
 * Carries one notification as a plain data object that Newtonsoft.Json reads from and writes to,
 * using the key named in each JsonProperty attribute.
 */
using Newtonsoft.Json;
using System;

namespace DalviDex.Logic.Models
{
	public class Notification
    {
		[JsonProperty(PropertyName = "idNotification")]
		public int IdNotification { get; set; }

		[JsonProperty(PropertyName = "text")]
		public string Text { get; set; }

		/// <summary>
		/// This is nullable, so a JSON null or a missing key leaves it null instead of zero.
		/// DateSend and DateExpire below are not nullable, so a JSON null there makes
		/// deserialization throw.
		/// </summary>
		[JsonProperty(PropertyName = "idContentType")]
		public int? IdContentType { get; set; }

		[JsonProperty(PropertyName = "idContent")]
		public int? IdContent { get; set; }

		[JsonProperty(PropertyName = "dateSend")]
		public DateTime DateSend { get; set; }

		[JsonProperty(PropertyName = "dateExpire")]
		public DateTime DateExpire { get; set; }

		[JsonProperty(PropertyName = "idMark")]
		public int IdMark { get; set; }

		[JsonProperty(PropertyName = "publish")]
		public bool Publish { get; set; }

		[JsonProperty(PropertyName = "status")]
		public int Status { get; set; }
    }
}

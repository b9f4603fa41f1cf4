using Newtonsoft.Json;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Access token as the token, login, sign-up and profile responses send it; also kept in the
	/// "Token" file.
	/// </summary>
	public class Token
    {
		/// <summary>
		/// The responses name it "token".
		/// </summary>
		[JsonProperty("token")]
		public string AccessToken { get; set; }

		[JsonProperty("refreshToken")]
		public string RefreshToken { get; set; }

		/// <summary>
		/// Expiry in seconds since 1970 UTC.
		/// </summary>
		[JsonProperty("expiresIn")]
		public double ExpiresIn { get; set; }
    }
}

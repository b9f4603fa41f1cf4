/*
 * Login result: session token, an expiry value as a double, and the User read from the JSON field
 * client.
 */
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class LoginResponse : ResponseBase
    {
        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("expiresIn")]
        public double ExpiresIn { get; set; }

        [JsonProperty("client")]
        public User User { get; set; }
    }
}

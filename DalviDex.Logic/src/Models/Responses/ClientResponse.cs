/*
 * Client session response: user id, token, refresh token and an expiry value held as a double,
 * each mapped from a camelCase JSON name.
 */
using Newtonsoft.Json;
using System;

namespace DalviDex.Logic.Models.Responses
{
    public class ClientResponse : ResponseBase
    {
        [JsonProperty("userId")]
        public String Id { get; set; }

        [JsonProperty("expiresIn")]
        public double ExpiresIn { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("refreshToken")]
        public string RefreshToken { get; set; }
    }
}

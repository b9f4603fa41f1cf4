/*
 * Profile update response with user id, token, refresh token and a double expiry value; its JSON
 * names match those in ClientResponse.
 */
using Newtonsoft.Json;
using System;

namespace DalviDex.Logic.Models.Responses
{
    public class UpdateProfileResponse : ResponseBase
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

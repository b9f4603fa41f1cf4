/*
 * Point balance response; the expiring amount and its date are nullable, so null means the payload
 * gave none.
 */
using System;
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class ClientPointResponse : ResponseBase
    {
        [JsonProperty("availablePoints")]
        public int PointsAvailable { get; set; }
        [JsonProperty("expirationPoints")]
        public int? PointsToExpire { get; set; }
        [JsonProperty("expirationDate")]
        public DateTime? PointsExpirationDate { get; set; }
    }
}

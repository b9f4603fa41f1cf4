/*
 * Redemption list response from JSON redemptions; the constructor's empty list means an omitted
 * field gives zero items, not null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class RedemptionsResponse : ResponseBase
    {
        public RedemptionsResponse()
        {
            this.Redemptions = new List<Redemption>();
        }

        [JsonProperty("redemptions")]
        public List<Redemption> Redemptions { get; set; }
    }
}

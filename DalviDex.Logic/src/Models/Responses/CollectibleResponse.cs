/*
 * Campaign list response mapped from continuityCampaigns; the list starts empty, so an omitted
 * field still yields a usable empty list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class CollectibleResponse : ResponseBase
    {
        public CollectibleResponse()
        {
            this.Collectibles = new List<Collectible>();
        }

        [JsonProperty("continuityCampaigns")]
        public List<Collectible> Collectibles { get; set; }
    }
}

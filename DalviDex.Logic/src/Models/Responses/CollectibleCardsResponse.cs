/*
 * Response pairing one collectible campaign catalog (JSON catalogContinuityCampaign) with the
 * sticker balance count (JSON balanceStickers).
 */
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class CollectibleCardsResponse : ResponseBase
    {
        [JsonProperty("catalogContinuityCampaign")]
        public Collectible CollectibleCards { get; set; }

        [JsonProperty("balanceStickers")]
        public int NumberStickersCollected { get; set; }
    }
}

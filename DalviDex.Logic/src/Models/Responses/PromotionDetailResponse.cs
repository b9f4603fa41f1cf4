/*
 * Single promotion detail response, read from the JSON field generalPromotion.
 */
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class PromotionDetailResponse : ResponseBase
    {
        [JsonProperty("generalPromotion")]
        public Promotion PromotionDetail { get; set; }
    }
}

/*
 * Response carrying a single collectible product from the JSON field product.
 */
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class CollectibleProductDetailResponse : ResponseBase
    {
        [JsonProperty("product")]
        public ProductCollectible Product { get; set; }
    }
}

/*
 * Collectible product list response; the constructor creates the list empty, so it stays non-null
 * when JSON omits products.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class CollectibleDetailResponse : ResponseBase
    {
        public CollectibleDetailResponse()
        {
            this.Products = new List<ProductCollectible>();
        }

        [JsonProperty("products")]
        public List<ProductCollectible> Products { get; set; }
    }
}

/*
 * Response carrying one Product from the JSON field product.
 */
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class ProductResponse : ResponseBase
    {
        [JsonProperty("product")]
        public Product Product { get; set; }
    }
}

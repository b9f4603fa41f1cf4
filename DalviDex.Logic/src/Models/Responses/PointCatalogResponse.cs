/*
 * Points catalog response: JSON products fills PointsCatalog, which is created empty, so an
 * omitted field leaves an empty list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalviDex.Logic.Models.Responses
{
    public class PointCatalogResponse : ResponseBase
    {
        public PointCatalogResponse()
        {
            this.PointsCatalog = new List<Product>();
        }
        [JsonProperty("products")]
        public List<Product> PointsCatalog { get; set; }
    }
}

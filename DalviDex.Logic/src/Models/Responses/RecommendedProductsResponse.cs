/*
 * Recommended shopping product list response; it starts as an empty list and binds by property
 * name, having no JsonProperty.
 */
using System.Collections.Generic;

namespace DalviDex.Logic.Models.Responses
{
    public class RecommendedProductsResponse : ResponseBase
    {
        public RecommendedProductsResponse()
        {
            this.Products = new List<ShoppingProduct>();
        }

        public List<ShoppingProduct> Products { get; set; }
    }
}

/*
 * Promotions response with two lists, both created empty so neither is null when omitted; JSON
 * carouselPromotions is stored in InformativeEvents, not under a matching name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class GeneralPromotionsResponse : ResponseBase
    {
        public GeneralPromotionsResponse()
        {
            this.GeneralPromotions = new List<Promotion>();
            this.InformativeEvents = new List<Promotion>();
        }

        [JsonProperty("generalPromotions")]
        public List<Promotion> GeneralPromotions { get; set; }

        [JsonProperty("carouselPromotions")]
        public List<Promotion> InformativeEvents { get; set; }
    }
}

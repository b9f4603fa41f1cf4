/*
 * Personal promotion list response; the list starts empty and, lacking JsonProperty, binds to a
 * field matching its property name.
 */
using System.Collections.Generic;
using DalviDex.Logic.Models;

namespace DalviDex.Logic.Models.Responses
{
    public class PersonalPromotionsResponse : ResponseBase
    {
        public PersonalPromotionsResponse()
        {
            this.PersonalPromotions = new List<Promotion>();
        }
        public List<Promotion> PersonalPromotions { get; set; }
    }
}

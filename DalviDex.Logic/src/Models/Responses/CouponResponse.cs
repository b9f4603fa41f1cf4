/*
 * Coupon list response from JSON coupons; the constructor's empty list keeps it non-null if the
 * field is missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class CouponResponse : ResponseBase
    {
        public CouponResponse()
        {
            this.Coupons = new List<Coupon>();
        }

        [JsonProperty("coupons")]
        public List<Coupon> Coupons { get; set; }
    }
}

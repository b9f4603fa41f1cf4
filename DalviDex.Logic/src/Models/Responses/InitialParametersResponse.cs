/*
 * Startup settings response: a city id, a notifications flag, a segment, and URL strings for
 * terms, a satisfaction poll, a passwords site and a shopping app on each platform and store. Each
 * value binds from its camelCase JSON name, and the city id stays 0 when omitted.
 */
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class InitialParametersResponse : ResponseBase
    {
        [JsonProperty("idCity")]
        public int Idcity { get; set; }

        [JsonProperty("flagNotifications")]
        public bool FlagNotifications { get; set; }

        [JsonProperty("segment")]
        public Segment Segment { get; set; }

        /// <summary>
        /// Bound from urlWebClaves, so renaming the JSON key or the attribute breaks this value.
        /// </summary>
        [JsonProperty("urlWebClaves")]
        public string PasswordWebsite { get; set; }

        [JsonProperty("urlTerms")]
        public string TermsUrl { get; set; }

        [JsonProperty("urlSatisfactionPoll")]
        public string SatisfactionPollUrl { get; set; }

        [JsonProperty("shoppingAppIOS")]
        public string ShoppingAppIOS { get; set; }

        [JsonProperty("shoppingAppAndroid")]
        public string ShoppingAppAndroid { get; set; }

        [JsonProperty("googlePlayShoppingApp")]
        public string GooglePlayShoppingApp { get; set; }

        [JsonProperty("appStoreShoppingApp")]
        public string AppStoreShoppingApp { get; set; }
    }
}

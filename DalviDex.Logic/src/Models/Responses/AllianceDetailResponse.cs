/*
 * Response carrying one Alliance read from the JSON field alliance.
 */
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class AllianceDetailResponse : ResponseBase
    {
        [JsonProperty("alliance")]
        public Alliance Alliance { get; set; }
    }
}

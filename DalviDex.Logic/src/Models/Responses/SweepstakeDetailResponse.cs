/*
 * Single sweepstake response read from the JSON field raffle.
 */
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class SweepstakeDetailResponse : ResponseBase
    {
        [JsonProperty("raffle")]
        public Sweepstake sweepstake { get; set; }
    }
}

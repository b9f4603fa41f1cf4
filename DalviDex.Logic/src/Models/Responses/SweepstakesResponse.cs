/*
 * Sweepstake list response from JSON raffles; the list stays null when omitted.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class SweepstakesResponse : ResponseBase
    {
        [JsonProperty("raffles")]
        public List<Sweepstake> Sweepstakes { get; set; }
    }
}

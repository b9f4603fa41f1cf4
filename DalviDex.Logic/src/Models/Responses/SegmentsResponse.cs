/*
 * Segment list response from JSON segments; the list stays null when omitted.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalviDex.Logic.Models.Responses
{
    public class SegmentsResponse : ResponseBase
    {
        [JsonProperty("segments")]
        public List<Models.Segment> Segments { get; set; }
    }
}

/*
 * Segmented event list response from JSON segmentedPromotions; the list is created empty, so an
 * omitted field leaves an empty list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class SegmentedEventsResponse : ResponseBase
    {
        public SegmentedEventsResponse()
        {
            this.SegmentedEvents = new List<SegmentedEvent>();
        }

        [JsonProperty("segmentedPromotions")]
        public List<SegmentedEvent> SegmentedEvents { get; set; }
    }
}

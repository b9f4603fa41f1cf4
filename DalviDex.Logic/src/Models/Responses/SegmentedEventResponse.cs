/*
 * Response carrying one segmented event from JSON segmentedPromotion.
 */
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class SegmentedEventResponse : ResponseBase
    {
        [JsonProperty("segmentedPromotion")]
        public SegmentedEvent SegmentedEvent { get; set; }
    }
}

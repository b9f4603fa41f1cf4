/*
 * Response listing cities from JSON cities; the list stays null when omitted.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalviDex.Logic.Models.Responses
{
    public class CitiesResponse : ResponseBase
    {
        [JsonProperty("cities")]
        public List<City> Cities { get; set; }
    }
}

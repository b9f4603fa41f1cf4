/*
 * Store list response; the JSON key is dependencies, not stores, and the list starts empty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class StoresResponse : ResponseBase
    {
        public StoresResponse()
        {
            this.Stores = new List<Store>();
        }

        [JsonProperty("dependencies")]
        public List<Store> Stores { get; set; }
    }
}

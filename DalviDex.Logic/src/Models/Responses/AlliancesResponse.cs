/*
 * Alliance list response; the list starts empty and, lacking JsonProperty, binds by property name.
 */
using System.Collections.Generic;

namespace DalviDex.Logic.Models.Responses
{
    public class AlliancesResponse : ResponseBase
    {
        public AlliancesResponse()
        {
            this.Alliances = new List<Alliance>();
        }
        public List<Alliance> Alliances { get; set; }
    }
}

/*
 * Base for the response types: the JSON messages block, and the raw HTTP response, which
 * JsonIgnore keeps out of JSON.
 */
using System.Net.Http;
using DalviDex.Logic.Models.Containers;
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class ResponseBase
    {
        [JsonProperty("messages")]
        public MessagesContainer Result { get; set; }

        [JsonIgnore]
        public HttpResponseMessage HttpResponse { get; set; } 
    }
}

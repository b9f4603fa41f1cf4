using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Containers
{
    /// <summary>
    /// One server message; Code holds an ErrorCode name or number.
    /// </summary>
    public class Message
    {
        [JsonProperty("code")]
        public string Code { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("isError")]
        public bool IsError { get; set; }
    }
}

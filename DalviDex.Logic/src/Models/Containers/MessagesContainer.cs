/*
 * Messages block of a response: an error flag plus the message list that MessagesHelper turns into
 * display text.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalviDex.Logic.Models.Containers
{
    public class MessagesContainer
    {
        [JsonProperty("hasErrors")]
        public bool HasErrors { get; set; }
        [JsonProperty("listMessages")]
        public List<Message> Messages { get; set; }
    }
}

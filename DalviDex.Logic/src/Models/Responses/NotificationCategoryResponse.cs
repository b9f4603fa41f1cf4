/*
 * Response listing notification categories from JSON categories; the list is null when the payload
 * omits it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class NotificationCategoryResponse : ResponseBase
    {
            [JsonProperty("categories")]
            public List<NotificationCategory> Categories { get; set; }
    }
}

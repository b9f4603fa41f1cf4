/*
 * Notification list response; it has no constructor, so the list starts null.
 */
using System.Collections.Generic;

namespace DalviDex.Logic.Models.Responses
{
    public class NotificationsResponse : ResponseBase
    {
        public List<Notification> Notifications { get; set; }
    }
}

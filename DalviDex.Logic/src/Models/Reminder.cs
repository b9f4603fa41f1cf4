/*
 * Plain reminder data with no serialization attributes: a string Id, title and description, start
 * and end times, location, and MinutesToReminder.
 */
using System;

namespace DalviDex.Logic.Models
{
    public class Reminder
    {
        public Reminder()
        {
        }

        public String Id { get; set; }
        public String Title { get; set; }
        public String Description { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Location { get; set; }
        public int MinutesToReminder { get; set; }
    }
}

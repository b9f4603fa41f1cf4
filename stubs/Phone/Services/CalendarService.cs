// The device's ICalendarService (the app's platform service, missing from the project): the
// phone's calendar keeps the reminders (calendar.json in its storage folder) and gives their ids.
using System;
using System.Collections.Generic;
using System.IO;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Models;
using Newtonsoft.Json;
using Xamarin.Forms;

[assembly: Dependency(typeof(DalviDex.Phone.Services.CalendarService))]
namespace DalviDex.Phone.Services
{
    public class CalendarService : ICalendarService
    {
        private static string PathOf
        {
            get { return Path.Combine(StandInPhone.Current.Storage, "calendar.json"); }
        }

        public static Dictionary<string, Reminder> Reminders
        {
            get
            {
                return File.Exists(PathOf) ?
                    JsonConvert.DeserializeObject<Dictionary<string, Reminder>>(File.ReadAllText(PathOf)) :
                    new Dictionary<string, Reminder>();
            }
        }

        public void AddReminder(Reminder reminder, Action<string> action = null)
        {
            var reminders = Reminders;
            var id = Guid.NewGuid().ToString("N");
            reminder.Id = id;
            reminders[id] = reminder;
            File.WriteAllText(PathOf, JsonConvert.SerializeObject(reminders));
            Android.Host.Screen.Report("calendario: recordatorio " + id + " \"" + reminder.Title + "\" " + reminder.StartDate.ToString("yyyy-MM-dd HH:mm"));
            action?.Invoke(id);
        }

        public void RemoveReminder(string eventId, Action action = null)
        {
            var reminders = Reminders;
            if (eventId != null && reminders.Remove(eventId))
                File.WriteAllText(PathOf, JsonConvert.SerializeObject(reminders));
            Android.Host.Screen.Report("calendario: recordatorio " + eventId + " eliminado");
            action?.Invoke();
        }
    }
}

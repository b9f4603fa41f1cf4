/*
 * Holds a notifications-enabled flag and lets the view load categories, register, and add or
 * remove tags by name.
 */
using System.Threading.Tasks;

namespace DalviDex.Logic.Contracts.ViewModels
{
    public interface INotificationsSettingsPageViewModel
    {
        bool HasNotificationsEnabled { get; set; }

        Task LoadNotificationsCategories();

        void RegisterNotifications();

        void AddTag(string tag);

        void RemoveTag(string tag);
    }
}

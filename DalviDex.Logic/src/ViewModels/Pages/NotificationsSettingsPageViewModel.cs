/*
 * Backs the notification preferences screen with three pieces of state: a committed on/off flag,
 * an editable copy bound to the toggle, and categories whose IsRegistered flags the user edits.
 * Categories are loaded from the API and then overlaid with the registration state saved as JSON
 * under "NotificationsCategories". Saving copies the editable flag into the committed one and
 * turns each category into a tag added to or removed from the JSON "Tags" list in storage. It then
 * registers or unregisters notifications, stores the categories and records a metric. AddTag,
 * RemoveTag and RegisterNotifications are public, so the login flow uses the same tag storage and
 * registration.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Enumerations;
using DalviDex.Logic.Helpers;
using DalviDex.Logic.ViewModels.Domain;
using DalviDex.Shared.Services.Contracts;
using CommonServiceLocator;

namespace DalviDex.Logic.ViewModels.Pages
{
    public class NotificationsSettingsPageViewModel : ViewModelBase, INotificationsSettingsPageViewModel
    {
        private readonly ILocalNavigationService navigationService;
        private readonly ISettingsService settingsService;
        private readonly IDialogService dialogService;
        private readonly IApiService apiService;
        private readonly IJsonService jsonService;
        private readonly INotificationsService notificationsService;
        private readonly IMetricsCollectorService metricsCollectorService;

        private bool editableHasNotificationsEnabled;
        private string notificationsStatusText;

        public NotificationsSettingsPageViewModel(
            ILocalNavigationService navigationService,
            ISettingsService settingsService,
            IDialogService dialogService,
            IApiService apiService,
            IJsonService jsonService,
            INotificationsService notificationsService,
            IMetricsCollectorService metricsCollectorService)
        {
            this.navigationService = navigationService;
            this.settingsService = settingsService;
            this.dialogService = dialogService;
            this.apiService = apiService;
            this.jsonService = jsonService;
            this.notificationsService = notificationsService;
            this.metricsCollectorService = metricsCollectorService;

            NotificationsCategories = new ObservableCollection<NotificationCategoryViewModel>();
            // HasNotificationsEnabled is still false at this point, so the status starts as the
            // off text.
            UpdateNotificationsStatusText();
        }

        /// <summary>
        /// This is the committed flag: it raises no change notification and changes only when set
        /// from outside or by SaveSettings.
        /// </summary>
        public bool HasNotificationsEnabled { get; set; }

        public ObservableCollection<NotificationCategoryViewModel> NotificationsCategories { get; set; }

        public bool EditableHasNotificationsEnabled
        {
            get
            {
                return this.editableHasNotificationsEnabled;
            }

            set
            {
                // UpdateNotificationsStatusText reads the committed HasNotificationsEnabled, not
                // this value, so moving the toggle alone leaves the text unchanged until
                // SaveSettings runs.
                Set(ref editableHasNotificationsEnabled, value);

                UpdateNotificationsStatusText();

                // Turning the toggle off leaves every category's IsRegistered as it was.
                if (value)
                {
                    var savedCategories = this.settingsService.GetStorageValue<string>("NotificationsCategories", null);

                    // With nothing stored (or the empty list that disabling saves), turning on
                    // marks every loaded category as registered. Categories loaded later are not
                    // affected.
                    if (string.IsNullOrEmpty(savedCategories) || savedCategories == "[]")
                    {
                        foreach (var category in this.NotificationsCategories)
                        {
                            category.IsRegistered = true;
                        }
                    }
                    else
                    {
                        // Saved entries restore IsRegistered by Id. Saved Ids missing from the
                        // current list are skipped, and loaded categories absent from the save
                        // keep their value.
                        var deserializedCategories = this.jsonService.Deserialize<ObservableCollection<NotificationCategoryViewModel>>(savedCategories);

                        foreach (var item in deserializedCategories)
                        {
                            var category = this.NotificationsCategories.Where(c => c.Id == item.Id).FirstOrDefault();

                            if (category != null)
                            {
                                category.IsRegistered = item.IsRegistered;
                            }
                        }
                    }
                }
            }
        }

        public string NotificationsStatusText
        {
            get
            {
                return this.notificationsStatusText;
            }

            set
            {
                Set(ref notificationsStatusText, value);
            }
        }

        public ICommand SaveSettingsCommand
        {
            get
            {
                return new RelayCommand(SaveSettings);
            }
        }

        private async void SaveSettings()
        {
            // The toggle is committed first because the status text, RegisterNotifications,
            // SaveCategories and the metric all read HasNotificationsEnabled.
            HasNotificationsEnabled = EditableHasNotificationsEnabled;
            UpdateNotificationsStatusText();

            // Tags follow each category's flag even when notifications are off; for example,
            // category Id 5 adds or removes "Category_5".
            foreach (var category in this.NotificationsCategories)
            {
                if (category.IsRegistered)
                {
                    AddTag(string.Format("Category_{0}", category.Id));
                }
                else
                {
                    RemoveTag(string.Format("Category_{0}", category.Id));
                }
            }

            // RegisterNotifications is async void, so it is not awaited here, and the saved dialog
            // can appear before its server call finishes.
            RegisterNotifications();
            // Saving categories after HasNotificationsEnabled is set stores an empty list when
            // disabled; the next enable and the next load read "[]" as nothing stored.
            SaveCategories();
            SaveNotificationStatusMetric();

            await dialogService.ShowMessage(settingsService.GetResource("NotificationsPreferenceSavedMessage"), settingsService.GetResource("ApplicationName"));
        }

        private void SaveNotificationStatusMetric()
        {
            var metricValues = new Dictionary<string, string>();

            // The menu view model is resolved through the service locator, and its User must
            // already be set, as the login flow does, for the Id to be read.
            var menu = ServiceLocator.Current.GetInstance<IMenuPageViewModel>();

            metricValues.Add("ClientId", menu.User.Id);
            metricValues.Add("NotificationStatus", HasNotificationsEnabled.ToString());

            this.metricsCollectorService.TrackEvent(Metric.ChangeNotificationStatus, metricValues);
        }

        public ICommand NavigateCommand
        {
            get
            {
                return new RelayCommand<string>(Navigate);
            }
        }

        /// <summary>
        /// The page name arrives as the command parameter and is passed through unchanged.
        /// </summary>
        private void Navigate(string pageName)
        {
            navigationService.NavigateTo(pageName);
        }

        public async Task LoadNotificationsCategories()
        {
            try
            {
                dialogService.ShowProgress();

                // Copying the committed flag into the toggle runs its setter, which can apply
                // stored registrations to the categories already present before the new list
                // arrives.
                EditableHasNotificationsEnabled = HasNotificationsEnabled;

                var response = await apiService.GetNotificationsCategories();

                // On an API error the message is shown and the category list is left as it was;
                // the return still passes through finally, so progress is hidden.
                if (response.Result != null && response.Result.HasErrors)
                {
                    await dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, settingsService), settingsService.GetResource("ApplicationName"));

                    return;
                }

                ViewModelHelper.SetNotificationsCategories(NotificationsCategories, response.Categories);

                var savedCategories = settingsService.GetStorageValue<string>("NotificationsCategories", null);

                // This applies the same overlay as the toggle setter. "[]" or nothing stored
                // leaves the freshly filled categories with whatever IsRegistered values they were
                // given.
                if (!string.IsNullOrEmpty(savedCategories) && savedCategories != "[]")
                {
                    var categoriesToUpdate = this.jsonService.Deserialize<ObservableCollection<NotificationCategoryViewModel>>(savedCategories);

                    if (categoriesToUpdate != null)
                    {
                        foreach (var item in categoriesToUpdate)
                        {
                            var category = this.NotificationsCategories.Where(c => c.Id == item.Id).FirstOrDefault();

                            if (category != null)
                            {
                                category.IsRegistered = item.IsRegistered;
                            }
                        }
                    }
                }
            }
            catch
            {
                await dialogService.ShowMessage(settingsService.GetResource("UnexpectedErrorMessage"), settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Reads the whole JSON tag list, adds the tag unless it is already there, and writes the
        /// list back. For example, stored ["1_123"] plus "Category_5" gives ["1_123","Category_5"].
        /// A null or empty tag changes nothing.
        /// </summary>
        public void AddTag(string tag)
        {
            if (!string.IsNullOrEmpty(tag))
            {
                var tags = this.settingsService.GetStorageValue<string>("Tags", null);
                var deserializedTags = string.IsNullOrEmpty(tags) ? new List<string>() : this.jsonService.Deserialize<List<string>>(tags);

                if (!deserializedTags.Contains(tag))
                {
                    deserializedTags.Add(tag);
                }

                this.settingsService.AddOrUpdateStorageValue<string>("Tags", this.jsonService.Serialize<List<string>>(deserializedTags));
            }
        }

        /// <summary>
        /// This mirrors AddTag: because AddTag never stores a duplicate, one Remove takes the tag
        /// out entirely. The list is written back even when the tag was absent.
        /// </summary>
        public void RemoveTag(string tag)
        {
            if (!string.IsNullOrEmpty(tag))
            {
                var tags = this.settingsService.GetStorageValue<string>("Tags", null);
                var deserializedTags = string.IsNullOrEmpty(tags) ? new List<string>() : this.jsonService.Deserialize<List<string>>(tags);

                if (deserializedTags.Contains(tag))
                {
                    deserializedTags.Remove(tag);
                }

                this.settingsService.AddOrUpdateStorageValue<string>("Tags", this.jsonService.Serialize<List<string>>(deserializedTags));
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it. The register or unregister step always
        /// runs before the flag is sent through SaveFlagNotification.
        /// </summary>
        public async void RegisterNotifications()
        {
            if (HasNotificationsEnabled)
            {
                this.notificationsService.RegisterNotifications();
            }
            else
            {
                this.notificationsService.UnregisterNotifications();
            }

            await this.apiService.SaveFlagNotification(HasNotificationsEnabled);
        }

        private void UpdateNotificationsStatusText()
        {
            if (HasNotificationsEnabled)
            {
                NotificationsStatusText = settingsService.GetResource("NotificationsOnText");
            }
            else
            {
                NotificationsStatusText = settingsService.GetResource("NotificationsOffText");
            }
        }

        /// <summary>
        /// When notifications are on, the whole category list, with each IsRegistered flag, is
        /// stored. When they are off, an empty collection replaces it, so earlier choices are
        /// dropped from storage.
        /// </summary>
        private void SaveCategories()
        {
            if (HasNotificationsEnabled)
            {
                settingsService.AddOrUpdateStorageValue<string>("NotificationsCategories", jsonService.Serialize<ObservableCollection<NotificationCategoryViewModel>>(NotificationsCategories));
            }
            else
            {
                settingsService.AddOrUpdateStorageValue<string>("NotificationsCategories", jsonService.Serialize<ObservableCollection<NotificationCategoryViewModel>>(new ObservableCollection<NotificationCategoryViewModel>()));
            }
        }
    }
}

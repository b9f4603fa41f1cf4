/*
 * Fetches the client's notifications from the API and fills the Notifications collection. A
 * progress indicator is shown while this runs, and a message dialog appears when the API reports
 * an error or the call throws. The class also exposes a navigation command; for the notification
 * settings page, it loads that page's categories before navigating. The collection is created once
 * and filled in place, so bindings keep the same instance.
 */
using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Helpers;
using DalviDex.Logic.Models.Responses;
using DalviDex.Logic.ViewModels.Domain;
using DalviDex.Shared.Services.Contracts;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DalviDex.Logic.ViewModels.Pages
{
    public class NotificationsPageViewModel : INotificationsPageViewModel
    {
        private ILocalNavigationService navigationService;
        private ISettingsService settingsService;
        private IDialogService dialogService;
        private IApiService apiService;
        private INotificationsSettingsPageViewModel notificationsSettingsPage;

        public NotificationsPageViewModel(ILocalNavigationService navigationService,
            ISettingsService settingsService,
            IDialogService dialogService,
            IApiService apiService,
            INotificationsSettingsPageViewModel notificationsSettingsPage)
        {
            this.navigationService = navigationService;
            this.settingsService = settingsService;
            this.dialogService = dialogService;
            this.apiService = apiService;
            this.notificationsSettingsPage = notificationsSettingsPage;

            // Created here rather than in LoadNotifications because this class raises no property
            // change notifications. The view therefore has to bind to one instance for the whole
            // lifetime of the view model.
            Notifications = new ObservableCollection<ContentViewModel>();
        }

        /// <summary>
        /// Obtiene o establece la lista de notificaciones del cliente
        /// </summary>
        public ObservableCollection<ContentViewModel> Notifications { get; set; }

        /// <summary>
        /// Obtiene el comando que navega a una pagina determinada por el nombre
        /// </summary>
        public ICommand NavigateCommand
        {
            // A new RelayCommand is built on every read of this property.
            get { return new RelayCommand<string>(Navigate); }
        }

        /// <summary>
        /// Navega hasta una pagina especifica que se recibe como parametro
        /// </summary>
        /// <param name="pageName">Nombre de la pagina a mostrar</param>
        private async void Navigate(string pageName)
        {
            // Only "NotificationsSettings" needs preparation: its categories are awaited first so
            // the settings page has data when it is shown. Any other name navigates straight away.
            switch (pageName)
            {
                case "NotificationsSettings":
                    await notificationsSettingsPage.LoadNotificationsCategories();
                    break;
            }

            navigationService.NavigateTo(pageName);
        }

        public async Task LoadNotifications()
        {
            try
            {
                dialogService.ShowProgress();

                NotificationsResponse response = await apiService.GetNotifications();
                // A null Result counts as success. Only a non-null Result with HasErrors stops the
                // load, and the finally block still hides the progress indicator after the
                // message.
                if (response.Result != null && response.Result.HasErrors)
                {
                    await dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, settingsService),
                                                    settingsService.GetResource("ApplicationName"));
                    return;
                }

                ViewModelHelper.SetNotifications(Notifications, response.Notifications);
            }
            catch 
            {
                // Controla el error y muestra un mensaje al usuario para que reintente ejecutar el procedimiento
                await dialogService.ShowMessage(settingsService.GetResource("UnexpectedErrorMessage"),
                                                settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                dialogService.HideProgress();
            }
        }
    }
}

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Enumerations;
using DalviDex.Logic.Helpers;
using DalviDex.Logic.Models;
using DalviDex.Logic.ViewModels.Domain;
using DalviDex.Shared.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DalviDex.Logic.ViewModels.Pages
{
    /// <summary>
    /// View model para la p√°gina de detalle de promociones y eventos
    /// </summary>
    public class PromotionsPageViewModel : ViewModelBase, IPromotionsPageViewModel
    {
        /// <summary>
        /// Instancia de servicio de navegaci√≥n
        /// </summary>
        private ILocalNavigationService navigationService;

        /// <summary>
        /// Instancia de servicio de sign up view model
        /// </summary>
        private ISignUpPageViewModel signUpPage;

        /// <summary>
        /// Instancia de servicio de login view model
        /// </summary>
        private ILoginPageViewModel loginPage;

        /// <summary>
        /// Instancia de servicio de configuraciones
        /// </summary>
        private ISettingsService settingsService;

        /// <summary>
        /// Instancia de servicio de mensajer√≠a
        /// </summary>
        private IDialogService dialogService;

        /// <summary>
        /// Instancia de servicios Rest del API
        /// </summary>
        private IApiService apiService;

        /// <summary>
        /// Instancia de servicio que recopila m√©tricas de uso de la app
        /// </summary>
        private IMetricsCollectorService metricsCollectorService;

        /// <summary>
        /// Instancia de view model menu page
        /// </summary>
        private IMenuPageViewModel menuPage;

        /// <summary>
        /// Instancia de servicios de acceso a la informaci√≥n local
        /// </summary>
        private ILocalDataService localDataService;

        /// <summary>
        /// Representa el servicio de calendario para agregar recordatorios
        /// </summary>
        private ICalendarService calendarService;

        /// <summary>
        /// Almacena el tipo de promoci√≥n seleccionada
        /// </summary>
        private string selectedPromotionType;

        /// <summary>
        /// Instancia del objeto domain de la promoci√≥n seleccionada
        /// </summary>
        private ContentViewModel selectedPromotion;

        /// <summary>
        /// Inicializa una nueva instancia de la clase 
        /// <see cref="DalviDex.Logic.ViewModels.Pages.PromotionsPageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">Instancia del servicio de navegaci√≥n</param>
        /// <param name="loginPage">Instancia del servicio de login view model</param>
        /// <param name="signUpPage">Instancia del servicio de sign up view model</param>
        /// <param name="settingsService">Instancia del servicio de configuraciones</param>
        /// <param name="dialogService">Instancia del servicio de mensajes y dialogos</param>
        /// <param name="apiService">Instancia del servicio de consumo de servcios REST</param>
        /// <param name="metricsCollectorService">Servicio de colecci√≥n de m√©tricas de uso de la app</param>
        /// <param name="menuPage">Instancia del viemodel del menu principal</param>
        /// <param name="localDataService">Instancia del servicio de datos locales</param>
        /// <param name="calendarService">Instancia del servicio de calendarios de la plataforma</param>
        public PromotionsPageViewModel(
            ILocalNavigationService navigationService,
            ILoginPageViewModel loginPage,
            ISignUpPageViewModel signUpPage,
            ISettingsService settingsService,
            IDialogService dialogService,
            IApiService apiService,
            IMetricsCollectorService metricsCollectorService,
            IMenuPageViewModel menuPage,
            ILocalDataService localDataService,
            ICalendarService calendarService)
        {
            this.navigationService = navigationService;
            this.signUpPage = signUpPage;
            this.loginPage = loginPage;
            this.settingsService = settingsService;
            this.dialogService = dialogService;
            this.apiService = apiService;
            this.metricsCollectorService = metricsCollectorService;
            this.menuPage = menuPage;
            this.localDataService = localDataService;
            this.calendarService = calendarService;
            this.InformativeEvents = new ObservableCollection<ContentViewModel>();
            this.GeneralPromotions = new ObservableCollection<ContentViewModel>();
            this.PersonalPromotions = new ObservableCollection<ContentViewModel>();
            // An empty placeholder makes selectedPromotion non-null from the start, so the
            // favourite and metric methods do not fail before a real promotion is chosen.
            this.SelectedPromotion = new ContentViewModel();
        }

        /// <summary>
        /// Obtiene o establece el tipo de promoci√≥n seleccionada
        /// </summary>
        /// <value>El tipo de promoci√≥n seleccionada.</value>
        public string SelectedPromotionType
        {
            get
            {
                return selectedPromotionType;
            }

            set
            {
                // The raw display text is stored first, and the list type is then worked out from
                // it. Any text other than the general promotions resource, even a mistyped one,
                // selects personal promotions. A null value throws here.
                selectedPromotionType = value;

                if (value.Equals(settingsService.GetResource("GeneralPromsText")))
                {
                    SelectedPromotionListType = ContentType.GeneralPromotion;

                    // Each list is fetched only the first time it is shown while empty; after
                    // ReloadPromotion empties them, the next selection fetches again.
                    if (this.GeneralPromotions != null && this.GeneralPromotions.Count == 0)
                    {
                        // The task is not awaited, so the notification below can fire before the
                        // data arrives; the collection fills in later and the view still updates.
                        this.GetGeneralPromotions(false);
                    }
                }
                else
                {
                    SelectedPromotionListType = ContentType.PersonalPromotion;

                    if (this.PersonalPromotions != null && this.PersonalPromotions.Count == 0)
                    {
                        this.GetPersonalPromotions();
                    }
                }

                // Promotions is a computed property with no setter, so its change must be raised
                // by hand whenever the list type changes.
                RaisePropertyChanged("Promotions");
            }
        }

        /// <summary>
        /// Obtiene o Establece el tipo de lista de promociones a mostrar
        /// </summary>
        public ContentType SelectedPromotionListType { get; set; }

        /// <summary>
        /// Obtiene o establece la colecci√≥n de eventos informativos.
        /// </summary>
        /// <value>Los eventos informativos.</value>
        public ObservableCollection<ContentViewModel> InformativeEvents { get; set; }

        /// <summary>
        /// Obtiene o establece la colecci√≥n promociones generales.
        /// </summary>
        /// <value>Las promociones generales.</value>
        public ObservableCollection<ContentViewModel> GeneralPromotions { get; set; }

        /// <summary>
        /// Obtiene o establece la colecci√≥n promociones personales.
        /// </summary>
        /// <value>Las promociones personales.</value>
        public ObservableCollection<ContentViewModel> PersonalPromotions { get; set; }

        /// <summary>
        /// Obtiene o establece la instancia de la promoci√≥n seleccionada
        /// </summary>
        /// <value>La promoci√≥n seleccionada.</value>
        public ContentViewModel SelectedPromotion
        {
            get
            {
                return selectedPromotion;
            }

            set
            {
                // No change notification is raised; the detail loaders mutate this instance in
                // place instead of replacing it.
                selectedPromotion = value;
            }
        }

        /// <summary>
        /// Obtiene la colecci√≥n promociones a mostrar.
        /// dependiendo del tipo de promoci√≥n seleccionada
        /// </summary>
        /// <value>Las promociones.</value>
        public ObservableCollection<ContentViewModel> Promotions
        {
            get
            {
                // Any other content type falls back to the general list, so the view always
                // receives a collection.
                switch (this.SelectedPromotionListType)
                {
                    case ContentType.GeneralPromotion:
                        return this.GeneralPromotions;
                    case ContentType.PersonalPromotion:
                        return this.PersonalPromotions;
                    default:
                        return this.GeneralPromotions;
                }
            }
        }

        /// <summary>
        /// Obtiene la instancia del comando de navegaci√≥n
        /// </summary>
        public ICommand NavigateCommand
        {
            get
            {
                // A new command is built on every read; the view keeps the instance it first
                // bound.
                return new RelayCommand<string>(this.Navigate);
            }
        }

        /// <summary>
        /// Navega a la pagina indicada
        /// </summary>
        /// <param name="pageName">Nombre de la pagina a la que se va a navegar</param>
        private void Navigate(string pageName)
        {
            this.navigationService.NavigateTo(pageName);
        }

        /// <summary>
        /// Obtiene la instancia del command de carga de cada lista
        /// </summary>
        public ICommand LoadPromotionsCommand
        {
            get
            {
                return new RelayCommand<string>(this.LoadPromotions);
            }
        }

        /// <summary>
        /// Establece el tipo de lista como seleccionada
        /// </summary>
        /// <param name="selectedPromType">Tipo de lista seleccionada a mostrar (Promoci√≥n o evento)</param>
        private void LoadPromotions(string selectedPromType)
        {
            // The parameter must be the exact name of a ContentType member; anything else makes
            // Enum.Parse throw, and nothing here catches it.
            SelectedPromotionListType = (ContentType)Enum.Parse(typeof(ContentType), selectedPromType);
            // The resource text is assigned so that the SelectedPromotionType setter runs its lazy
            // load and raises the Promotions notification.
            SelectedPromotionType = SelectedPromotionListType == ContentType.GeneralPromotion ? settingsService.GetResource("GeneralPromsText") : settingsService.GetResource("PersonalPromsText");
        }

        /// <summary>
        /// Obtiene el command para marcar la
        /// promoci√≥n como favorita
        /// </summary>
        public ICommand AddToFavoriteCommand
        {
            get
            {
                return new RelayCommand(this.AddToFavorites);
            }
        }

        /// <summary>
        /// Marca la promoci√≥n seleccionada como favorita
        /// </summary>
        private async void AddToFavorites()
        {
            try
            {
                // The same command toggles: when the promotion is already a favourite, it removes
                // it. RemoveFromFavorites is async void, so the return happens before removal
                // finishes, and its errors are handled inside it.
                if (this.selectedPromotion.IsFavorite)
                {
                    this.RemoveFromFavorites();
                    return;
                }

                // Only promotions that have not yet ended can be added, compared in local time. An
                // ended promotion shows a message and saves nothing.
                if (this.selectedPromotion.EndingDateTime >= System.DateTime.Now)
                {
                    bool acceptReminderDialog = await dialogService.ShowMessage(settingsService.GetResource("AddReminderAlertMessage"), settingsService.GetResource("AddReminderAlertMessageTitle"), settingsService.GetResource("AcceptButtonText"), settingsService.GetResource("CancelButtonText"), null);

                    if (acceptReminderDialog)
                    {
                        this.dialogService.ShowProgress();
                        // AddReminder is not awaited. The reminder id arrives later through a
                        // callback, so the favourite may be saved before ReminderId is set.
                        this.AddReminder(selectedPromotion);
                    }

                    // Progress is shown here even if the reminder was refused; when it was
                    // accepted, ShowProgress has now been called twice before the single
                    // HideProgress in finally.
                    this.dialogService.ShowProgress();

                    var dimensiones = new Dictionary<string, string>();
                    dimensiones.Add("ClientId", menuPage.User.Id);
                    dimensiones.Add("ContentId", selectedPromotion.Id);
                    // The metric is sent before the save, so it is recorded even if SaveFavorite
                    // then fails.
                    this.metricsCollectorService.TrackEvent(Metric.FavoritedPromotion, dimensiones);

                    await this.localDataService.SaveFavorite(ViewModelHelper.GetFavoritePromotion(selectedPromotion));
                    // The flag is set only after the local save succeeds, so a failed save leaves
                    // the promotion shown as not favourite.
                    this.selectedPromotion.IsFavorite = true;
                }
                else
                {
                    await this.dialogService.ShowMessage(
                        this.settingsService.GetResource("EndedPromotion"),
                        this.settingsService.GetResource("ApplicationName"));
                }
            }
            catch (Exception)
            {
                await this.dialogService.ShowMessage(
                        this.settingsService.GetResource("LocaUnexpectedErrorMessage"),
                        this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Elimina la promoci√≥n seleccionada como favorita
        /// </summary>
        private async void RemoveFromFavorites()
        {
            try
            {
                this.dialogService.ShowProgress();
                // The local record is deleted before the calendar reminder; if this throws, the
                // reminder stays and the promotion still shows as favourite.
                await this.localDataService.RemoveFavoritePromotion(selectedPromotion.Id);

                // A reminder is removed only when one was created and its id came back through the
                // callback.
                if (!string.IsNullOrEmpty(selectedPromotion.ReminderId))
                {
                    this.calendarService.RemoveReminder(selectedPromotion.ReminderId, null);
                }

                this.selectedPromotion.IsFavorite = false;
            }
            catch (Exception)
            {
                await this.dialogService.ShowMessage(
                    this.settingsService.GetResource("LocaUnexpectedErrorMessage"),
                    this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Registra la métrica del detalle de una promoción general
        /// </summary>
        public void MetricsGeneralPromotionsDetail()
        {
            var dimensiones = new Dictionary<string, string>();
            dimensiones.Add("ClientId", menuPage.User.Id);
            dimensiones.Add("ContentId", selectedPromotion.Id);
            this.metricsCollectorService.TrackEvent(Metric.GeneralPromotionDetail, dimensiones);
        }

        public void MetricsGeneralAnnouncementeDetail()
        {
            var dimensiones = new Dictionary<string, string>();
            dimensiones.Add("ClientId", menuPage.User.Id);
            dimensiones.Add("ContentId", selectedPromotion.Id);
            this.metricsCollectorService.TrackEvent(Metric.GeneralAnnouncementeDetail, dimensiones);
        }

        /// <summary>
        /// Reinicia Promociones y Eventos
        /// </summary>
        public void ReloadPromotion()
        {
            // These are new instances, so the views are told to bind to them. The empty lists
            // then trigger a fresh fetch on the next selection.
            this.InformativeEvents = new ObservableCollection<ContentViewModel>();
            this.GeneralPromotions = new ObservableCollection<ContentViewModel>();
            this.PersonalPromotions = new ObservableCollection<ContentViewModel>();
            this.SelectedPromotionListType = ContentType.GeneralPromotion;
            RaisePropertyChanged("InformativeEvents");
            RaisePropertyChanged("Promotions");
        }

        /// <summary>
        /// Obtiene el detalle de una promoci√≥n
        /// </summary>
        public async void GetPromotionDetail()
        {
            try
            {
                this.dialogService.ShowProgress();

                var response = await this.apiService.GetPromotionDetail(
                    this.SelectedPromotion.Id);

                // As in the other loaders, a null Result counts as success.
                if (response.Result != null && response.Result.HasErrors)
                {
                    await this.dialogService.ShowMessage(
                        MessagesHelper.GetMessage(response.Result, this.settingsService),
                        this.settingsService.GetResource("ApplicationName"));

                    return;
                }

                // The detail is copied into the selected instance rather than replacing it,
                // because SelectedPromotion raises no change notification.
                ViewModelHelper.SetPromotion(this.selectedPromotion, response.PromotionDetail);
                // The favourite state comes from local storage; a stored entry for this id means
                // it is a favourite.
                var favorite = await this.localDataService.GetFavoritePromotion(this.selectedPromotion.Id);
                this.selectedPromotion.IsFavorite = favorite != null;
                this.selectedPromotion.ReminderId = favorite?.ReminderId;

                // Navigation happens only after the detail and favourite state are set, so the
                // page opens fully populated.
                this.navigationService.NavigateTo("PromotionDetail");
            }
            catch (Exception)
            {
                await this.dialogService.ShowMessage(
                   this.settingsService.GetResource("UnexpectedErrorMessage"),
                   this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Obtiene el detalle de una promoci√≥n personal
        /// </summary>
        public async void GetPersonalPromotionDetail()
        {
            try
            {
                this.dialogService.ShowProgress();

                var response = await this.apiService.GetPersonalPromotionDetail(
                    this.SelectedPromotion.Id);

                if (response.Result != null && response.Result.HasErrors)
                {
                    await this.dialogService.ShowMessage(
                        MessagesHelper.GetMessage(response.Result, this.settingsService),
                        this.settingsService.GetResource("ApplicationName"));

                    return;
                }

                ViewModelHelper.SetPersonalPromotionDetail(this.selectedPromotion, response.SegmentedEvent);
                var favorite = await this.localDataService.GetFavoritePromotion(this.selectedPromotion.Id);
                this.selectedPromotion.IsFavorite = favorite != null;
                this.selectedPromotion.ReminderId = favorite?.ReminderId;

                this.navigationService.NavigateTo("PromotionDetail");
                // The metric is recorded only after a successful load and navigation; an error
                // return or exception skips it.
                this.MetricsPersonalPromotionDetail();
            }
            catch (Exception)
            {
                await this.dialogService.ShowMessage(
                   this.settingsService.GetResource("UnexpectedErrorMessage"),
                   this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Obtiene las promociones generales desde el API
        /// </summary>
        public async Task GetGeneralPromotions(bool fromStart)
        {
            try
            {
                // When fromStart is true, the caller manages the progress indicator, so it is
                // neither shown nor hidden here; the two checks must stay paired.
                if (!fromStart)
                {
                    this.dialogService.ShowProgress();
                }

                var response = await this.apiService.GetGeneralPromotions();

                if (response.Result != null && response.Result.HasErrors)
                {
                    await this.dialogService.ShowMessage(
                        MessagesHelper.GetMessage(response.Result, this.settingsService),
                        this.settingsService.GetResource("ApplicationName"));

                    return;
                }

                ViewModelHelper.SetPromotions(this.GeneralPromotions, response.GeneralPromotions);
                // A single response fills both general promotions and informative events; there is
                // no separate fetch for events.
                ViewModelHelper.SetPromotions(this.InformativeEvents, response.InformativeEvents);
            }
            catch (Exception)
            {
                await this.dialogService.ShowMessage(
                   this.settingsService.GetResource("UnexpectedErrorMessage"),
                   this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                if (!fromStart)
                {
                    this.dialogService.HideProgress();
                }
            }
        }

        /// <summary>
        /// Obtiene las promociones personales
        /// </summary>
        public async void GetPersonalPromotions()
        {
            try
            {
                this.dialogService.ShowProgress();

                var response = await this.apiService.GetPersonalPromotions();

                if (response.Result != null && response.Result.HasErrors)
                {
                    await this.dialogService.ShowMessage(
                        MessagesHelper.GetMessage(response.Result, this.settingsService),
                        this.settingsService.GetResource("ApplicationName"));

                    return;
                }

                ViewModelHelper.SetPersonalPromotions(this.PersonalPromotions, response.SegmentedEvents);
            }
            catch (Exception)
            {
                await this.dialogService.ShowMessage(
                   this.settingsService.GetResource("UnexpectedErrorMessage"),
                   this.settingsService.GetResource("ApplicationName"));
            }
            finally
            {
                this.dialogService.HideProgress();
            }
        }

        /// <summary>
        /// Crea un recordatorio para mostrar la promoci√≥n o evento nuevamente
        /// </summary>
        /// <param name="selectedPromotion">Promoci√≥n o evento a mostrar</param>
        private async void AddReminder(ContentViewModel selectedPromotion)
        {
            var reminder = new Reminder
            {
                Title = selectedPromotion.Title,
                Description = selectedPromotion.Subtitle,
                StartDate = selectedPromotion.StartingDateTime,
                EndDate = selectedPromotion.EndingDateTime,
                Id = selectedPromotion.Id
            };

            // The target time is 16:00 two days before the end date. For example, an end of 20 May
            // 18:00 gives 18 May 16:00.
            DateTime date = selectedPromotion.EndingDateTime.Date.AddDays(-1).AddHours(-8);

            // If that target time has already passed, the reminder is set 30 minutes after now
            // instead; for example, with 5 hours left, the offset is 270 minutes before the end.
            if (System.DateTime.Now > date)
            {
                // The minutes are counted back from EndingDateTime and truncated to an int; a
                // negative result is possible only if less than 30 minutes remain.
                reminder.MinutesToReminder = (int)selectedPromotion.EndingDateTime.Subtract(System.DateTime.Now.AddMinutes(30)).TotalMinutes;
            }
            else
            {
                // The offset is measured from the end: ending 20 May 18:00 with target 18 May
                // 16:00 gives 3000 minutes before the end.
                reminder.MinutesToReminder = (int)selectedPromotion.EndingDateTime.Subtract(date).TotalMinutes;
            }

            this.calendarService.AddReminder(
                reminder,
                (eventId) =>
                {
                    // The callback writes the id onto the same promotion object, so
                    // RemoveFromFavorites can later remove the reminder.
                    selectedPromotion.ReminderId = eventId;
                });
        }

        /// <summary>
        /// Registra la métrica del detalle de una promoción personal
        /// </summary>
        private void MetricsPersonalPromotionDetail()
        {
            var dimensiones = new Dictionary<string, string>();
            dimensiones.Add("ClientId", menuPage.User.Id);
            dimensiones.Add("ContentId", selectedPromotion.Id);
            this.metricsCollectorService.TrackEvent(Metric.PersonalPromotionDetail, dimensiones);
        }
    }
}

using GalaSoft.MvvmLight;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Enumerations;
using DalviDex.Logic.Helpers;
using DalviDex.Logic.ViewModels.Domain;
using DalviDex.Shared.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;

namespace DalviDex.Logic.ViewModels.Pages
{
    /// <summary>
    /// Viewmodel para la p√°gina que muestra
    /// los movimientos realizados por un cliente especifico
    /// </summary>
    public class PointsPageViewModel : ViewModelBase, IPointsPageViewModel
    {
        /// <summary>
        /// Instancia de servicio de datos locales
        /// </summary>
        private ILocalDataService localDataService;

        /// <summary>
        /// Instancia de servicio de mensajer√≠a
        /// </summary>
        private IDialogService dialogService;

        /// <summary>
        /// Instancia de servicio de configuraciones
        /// </summary>
        private ISettingsService settingsService;

        /// <summary>
        /// Instancia de servicios Rest del API
        /// </summary>
        private IApiService apiService;

        /// <summary>
        /// Instancia de servicio de navegaci√≥n
        /// </summary>
        private ILocalNavigationService navigationService;

        /// <summary>
        /// Viewmodel de la p√°gina con el men√∫ de opciones
        /// </summary>
        private IMenuPageViewModel menuPage;

        /// <summary>
        /// Instancia de servicio de anal√≠ticas
        /// </summary>
        private IMetricsCollectorService metricsCollectorService;

        /// <summary>
        /// Indica si el detalle del movimiento esta abierto
        /// </summary>
        private bool isDetailOpened;

        /// <summary>
        /// Formato de fecha empleado en el idioma configurado
        /// </summary>
        private DateTimeFormatInfo dateInfo = new CultureInfo("es-ES").DateTimeFormat;

        /// <summary>
        /// Almacena la fecha seleccionada de las transacciones
        /// </summary>
        private TransactionDateViewModel selectedTransactionDate;

        /// <summary>
        /// Almacena el item de la transacci√≥n seleccionada
        /// </summary>
        private TransactionViewModel selectedMovement;

        /// <summary>
        /// Inicializa una nueva instancia de la clase 
        /// <see cref="DalviDex.Logic.ViewModels.Pages.PointsPageViewModel"/> class.
        /// </summary>
        /// <param name="localDataService">Instancia del servicio para datos locales</param>
        /// <param name="dialogService">Instancia del servicio de mensajes y dialogos</param>
        /// <param name="settingsService">Instancia del servicio de configuraciones</param>
        /// <param name="apiService">Instancia del servicio de consumo de servcios REST</param>
        /// <param name="navigationService">Instancia del servicio de navegaci√≥n</param>
        /// <param name="menuPage">Instancia del viemodel del menu principal</param>
        /// <param name="metricsCollectorService">Instancia del servicio de telemetr√≠a</param>
        public PointsPageViewModel(
            ILocalDataService localDataService,
            IDialogService dialogService,
            ISettingsService settingsService,
            IApiService apiService,
            ILocalNavigationService navigationService,
            IMenuPageViewModel menuPage,
            IMetricsCollectorService metricsCollectorService)
        {
            this.dialogService = dialogService;
            this.localDataService = localDataService;
            this.settingsService = settingsService;
            this.apiService = apiService;
            this.navigationService = navigationService;
            this.menuPage = menuPage;
            this.metricsCollectorService = metricsCollectorService;
            this.Movements = new ObservableCollection<TransactionViewModel>();
            this.TransactionDates = new ObservableCollection<TransactionDateViewModel>();
            // The dates are loaded before any movements, and the first date is written to the
            // backing field rather than the property, so construction does not trigger a network
            // call; movements load only when the view selects a date.
            this.LoadTransactionDates();
            // Passing false here; what the flag controls is decided by the menu page view model.
            this.menuPage.GetUserPoints(false);
        }

        /// <summary>
        /// Obtiene o establece el valor que indica si el detalle del movimiento esta abierto
        /// </summary>
        /// <value><c>true</c> si detalle esta abierto; de lo contrario, <c>false</c>.</value>
        public bool IsDetailOpened
        {
            get
            {
                return isDetailOpened;
            }

            set
            {
                Set(ref isDetailOpened, value);
            }
        }

        /// <summary>
        /// Obtiene o establece la colecci√≥n de movimientos de un cliente.
        /// </summary>
        /// <value>Los movimientos.</value>
        public ObservableCollection<TransactionViewModel> Movements { get; set; }

        /// <summary>
        /// Obtiene o establece la colecci√≥n de transacciones por fecha.
        /// </summary>
        /// <value>Las transacciones.</value>
        public ObservableCollection<TransactionDateViewModel> TransactionDates { get; set; }

        /// <summary>
        /// Obtiene o establece la transaccion por fecha seleccionada
        /// </summary>
        /// <value>La fecha de la transacci√≥n seleccionada.</value>
        public TransactionDateViewModel SelectedTransactionDate
        {
            get
            {
                return selectedTransactionDate;
            }

            set
            {
                // A reload only happens for a non-null selection that is a different instance from
                // the current one; reselecting the same object or clearing the selection leaves
                // Movements untouched.
                bool newItemSelected = value != null && !ReferenceEquals(value, selectedTransactionDate);

                // Set raises PropertyChanged only if the value changed, so the bound list updates
                // before the reload starts.
                Set(ref selectedTransactionDate, value);

                if (newItemSelected)
                {
                    // The returned task is not awaited, so the setter returns before the movements
                    // arrive, and any failure is reported through the dialog inside LoadMovements.
                    this.LoadMovements();
                }
            }
        }

        /// <summary>
        /// Obtiene o establece form para mostrar el detalle del movimiento
        /// </summary>
        /// <value>El Item del movimiento seleccionado.</value>
        public TransactionViewModel SelectedMovement
        {
            get
            {
                return selectedMovement;
            }

            set
            {
                Set(ref selectedMovement, value);
            }
        }

        /// <summary>
        /// Almacena la metricas de la pagina
        /// </summary>
        public void MetricsPointsPage()
        {
            // The client id comes from the user held by the menu page, so the user must be loaded
            // before this metric is recorded.
            var dimensiones = new Dictionary<string, string>();
            dimensiones.Add("ClientId", menuPage.User.Id);
            this.metricsCollectorService.TrackEvent(Metric.MovementsList, dimensiones);
        }

        /// <summary>
        /// Carga los movimientos realizados por cliente para un perido de fecha especifico
        /// </summary>
        /// <returns>Tarea para obtener los registros de los movimientos</returns>
        public async Task LoadMovements()
        {
            try
            {
                // Every exit path, including the early return, passes through finally, so the
                // progress indicator shown here is always hidden again.
                this.dialogService.ShowProgress();

                // This reads SelectedTransactionDate directly and assumes it is not null; if no
                // dates were loaded, the resulting exception ends in the generic error message.
                var response = await this.apiService.GetPointTransactions(
                    SelectedTransactionDate.Year,
                    SelectedTransactionDate.Month);

                // A null Result is treated as success. Only an explicit error clears the list, so
                // the user never sees movements from the previous month beside an error.
                if (response.Result != null && response.Result.HasErrors)
                {
                    this.Movements.Clear();

                    // Server messages are preferred; the generic text is used only when an error
                    // arrives with no messages.
                    if (response.Result.Messages.Count > 0)
                    {
                        await this.dialogService.ShowMessage(
                            MessagesHelper.GetMessage(response.Result, this.settingsService),
                            this.settingsService.GetResource("ApplicationName"));
                    }
                    else
                    {
                        await this.dialogService.ShowMessage(
                            this.settingsService.GetResource("UnexpectedErrorMessage"),
                            this.settingsService.GetResource("ApplicationName"));
                    }

                    return;
                }

                // On success the helper refills the same collection instance, so bindings to
                // Movements stay valid.
                ViewModelHelper.SetMovements(this.Movements, response.PointsTransactions);
            }
            catch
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
        /// Carga la colecci√≥n de fechas de las transacciones
        /// </summary>
        private void LoadTransactionDates()
        {
            // This replaces the collection created in the constructor without raising
            // PropertyChanged; it is safe only because it runs before any view binds.
            this.TransactionDates = this.localDataService.LoadTransactionDates();

            // With no dates, nothing is selected and no movements are ever requested.
            if (this.TransactionDates.Count > 0)
            {
                this.selectedTransactionDate = this.TransactionDates[0];
            }
        }
    }
}

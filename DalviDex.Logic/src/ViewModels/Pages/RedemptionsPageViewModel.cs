using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Enumerations;
using DalviDex.Logic.Helpers;
using DalviDex.Logic.Models;
using DalviDex.Logic.Models.Responses;
using DalviDex.Logic.ViewModels.Domain;
using DalviDex.Shared.Services.Contracts;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DalviDex.Logic.ViewModels.Pages
{
    /// <summary>
    /// View model for the pending redemptions page: loading the list, showing terms for the
    /// selected redemption and emailing it.
    /// </summary>
    public class RedemptionsPageViewModel : ViewModelBase, IRedemptionsPageViewModel
    {
        private ILocalNavigationService navigationService;
        private ISettingsService settingsService;
        private IDialogService dialogService;
        private IApiService apiService;
        private IMetricsCollectorService metricsCollectorService;
        private IContentTermsPageViewModel termsAndConditionsPage;
        private bool isSendEmailPopUpOpen;

        public RedemptionsPageViewModel(ILocalNavigationService navigationService,
            ISettingsService settingsService,
            IDialogService dialogService,
            IApiService apiService,
            IMetricsCollectorService metricsCollectorService,
            IContentTermsPageViewModel termsAndConditionsPage)
        {
            this.navigationService = navigationService;
            this.settingsService = settingsService;
            this.dialogService = dialogService;
            this.apiService = apiService;
            this.metricsCollectorService = metricsCollectorService;
            this.termsAndConditionsPage = termsAndConditionsPage;

            PendingRedemptions = new ObservableCollection<RedemptionViewModel>();
        }

        /// <summary>
        /// Obtiene o establece la lista de redenciones pendientes del usuario
        /// </summary>
        public ObservableCollection<RedemptionViewModel> PendingRedemptions { get; set; }

        /// <summary>
        /// Obtiene o establece la redencion seleccionada de la lista de redenciones pendientes
        /// </summary>
        public RedemptionViewModel SelectedRedemption { get; set; }

        /// <summary>
        /// Establece si se muestra la ventana emergente para el envio del email de las redenciones pendientes
        /// </summary>
        public bool IsSendEmailPopUpOpen
        {
            get { return isSendEmailPopUpOpen; }
            // Set raises property change only when the value actually differs, so the popup
            // binding updates on real toggles.
            set { Set(ref isSendEmailPopUpOpen, value); }
        }

        /// <summary>
        /// Obtiene el comando que navega a una pagina determinada por el nombre
        /// </summary>
        public ICommand NavigateCommand
        {
            get { return new RelayCommand<string>(Navigate); }
        }

        /// <summary>
        /// Navega hasta una pagina especifica que se recibe como parametro
        /// </summary>
        /// <param name="pageName">Nombre de la pagina a mostrar</param>
        private void Navigate(string pageName)
        {
            navigationService.NavigateTo(pageName);
        }

        /// <summary>
        /// Obtiene el comando que carga las redenciones pendientes
        /// </summary>
        public ICommand LoadRedemptionsCommand
        {
            get { return new RelayCommand(LoadPendingRedemptions); }
        }

        /// <summary>
        /// Obtiene el comando que cierra la ventana emergente del envio de email
        /// </summary>
        public ICommand CloseSendEmailPopupCommand
        {
            get { return new RelayCommand(CloseSendEmailPopup); }
        }

        /// <summary>
        /// Cierra la ventana emergente del envio de email
        /// </summary>
        private void CloseSendEmailPopup()
        {
            IsSendEmailPopUpOpen = false;
        }

        /// <summary>
        /// Obtiene el comando que muestra los terminos y condiciones
        /// </summary>
        public ICommand ShowTermsCommand
        {
            get { return new RelayCommand(ShowTerms); }
        }

        /// <summary>
        /// Muestra los terminos y condiciones
        /// </summary>
        private void ShowTerms()
        {
            // SelectedRedemption must be set before this command runs; with nothing selected this
            // line throws a null reference exception outside any try block.
            termsAndConditionsPage.TermsAndConditions = SelectedRedemption.Terms;
            termsAndConditionsPage.PageTitle = SelectedRedemption.Title;
            termsAndConditionsPage.OpenTerms("ContentTermsPage");
        }

        /// <summary>
        /// Obtiene el comando que envia por email las redenciones pendientes
        /// </summary>
        public ICommand SendEmailCommand
        {
            get { return new RelayCommand(SendEmail); }
        }

        /// <summary>
        /// Envia por email las redenciones pendientes
        /// </summary>
        private async void SendEmail()
        {
            // This is async void, so exceptions cannot reach the caller; the catch is the only
            // place failures are handled.
            try
            {
                // The popup is closed before the call so it does not stay open behind the progress
                // indicator or the result message.
                IsSendEmailPopUpOpen = false;

                dialogService.ShowProgress();

                // Both SelectedRedemption and its SelectedParticipation must be non-null;
                // otherwise the catch shows the generic error message.
                Redemption redeption = new Redemption
                {
                    Id = SelectedRedemption.Id,
                    Code = SelectedRedemption.SelectedParticipation.Code
                };

                ResponseBase response = await apiService.SendEmailRedemption(redeption);
                // A null Result is treated as success, so only an explicit HasErrors flag shows
                // the server message.
                if (response.Result != null && response.Result.HasErrors)
                {
                    await dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, settingsService),
                                                    settingsService.GetResource("ApplicationName"));
                }
                else
                {
                    await dialogService.ShowMessage(settingsService.GetResource("SendEmailText"),
                                                settingsService.GetResource("ApplicationName"));
                }

                // The metric is tracked after either message, so it is recorded even when the
                // server reported an error; it is skipped only when an exception is thrown.
                MetricsSendEmail();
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

        /// <summary>
        /// Async void entry point used by the command; errors are shown as dialogs and never
        /// rethrown.
        /// </summary>
        public async void LoadPendingRedemptions()
        {
            try
            {
                dialogService.ShowProgress();

                var response = await apiService.GetRedemptions();

                if (response.Result != null && response.Result.HasErrors)
                {
                    await dialogService.ShowMessage(MessagesHelper.GetMessage(response.Result, settingsService),
                                                    settingsService.GetResource("ApplicationName"));
                    // An early return still runs the finally block, so the progress indicator is
                    // always hidden.
                    return;
                }

                // Localized labels are gathered once and passed to the helper, so the items do not
                // read resources themselves.
                var texts = this.GetRedemptionTexts();

                ViewModelHelper.SetRedemptions(PendingRedemptions, response.Redemptions, texts);

                // Raised explicitly so views bound to the property itself refresh, not only views
                // that watch collection changes.
                this.RaisePropertyChanged("PendingRedemptions");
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

        /// <summary>
        /// Keys are shared by name with ViewModelHelper.SetRedemptions; renaming one side breaks
        /// the label lookup. Adding the same key twice throws an exception.
        /// </summary>
        private Dictionary<string, string> GetRedemptionTexts()
        {
            Dictionary<string, string> texts = new Dictionary<string, string>();

            texts.Add("AllianceRedemptionDetailTitle", settingsService.GetResource("AllianceRedemptionDetailTitle"));
            texts.Add("ParticipationAllianceTitle", settingsService.GetResource("ParticipationAllianceTitle"));
            texts.Add("AllianceDueDateTitle", settingsService.GetResource("AllianceDueDateTitle"));
            texts.Add("AllianceRedemptionQuantityText", settingsService.GetResource("AllianceRedemptionQuantityText"));
            texts.Add("AllianceDetailsButtonText", settingsService.GetResource("AllianceDetailsButtonText"));

            texts.Add("SweepstakeRedemptionDetailTitle", settingsService.GetResource("SweepstakeRedemptionDetailTitle"));
            texts.Add("ParticipationRaffleTitle", settingsService.GetResource("ParticipationRaffleTitle"));
            texts.Add("RaffleDueDateTitle", settingsService.GetResource("RaffleDueDateTitle"));
            texts.Add("SweepstakesRedemptionQuantityText", settingsService.GetResource("SweepstakesRedemptionQuantityText"));            
            texts.Add("ParticipationViewDetailsText", settingsService.GetResource("ParticipationViewDetailsText"));

            return texts;
        }

        #region Metricas

        /// <summary>
        /// Emitir evento metrica cuando el cliente solicita el envio por email de su redencion
        /// </summary>
        private void MetricsSendEmail()
        {
            // ContentId carries the redemption id, so SelectedRedemption must still be set when
            // this runs.
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("ContentId", SelectedRedemption.Id);
            metricsCollectorService.TrackEvent(Metric.SendRedemptionEmail, param);
        }
        #endregion
    }
}

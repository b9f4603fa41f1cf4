using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Shared.Infrastructure.Validation;
using DalviDex.Shared.Services.Contracts;
using System.Windows.Input;

namespace DalviDex.Logic.ViewModels.Pages
{
    /// <summary>
    /// View model for the point transfers help page; it derives from ValidationBase but adds no
    /// validation rules of its own.
    /// </summary>
    public class PointTransfersPageViewModel : ValidationBase, IPointTransfersPageViewModel
    {
        private ILocalNavigationService navigationService;
        private ISettingsService settingsService;
        private IDialogService dialogService;
        private IApiService apiService;

        public PointTransfersPageViewModel(ILocalNavigationService navigationService,
            ISettingsService settingsService,
            IDialogService dialogService,
            IApiService apiService)
        {
            this.navigationService = navigationService;
            this.settingsService = settingsService;
            this.dialogService = dialogService;
            this.apiService = apiService;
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
        /// Obtiene el comando que se ejecuta cuando la ventana se encuentra visible en la aplicacion
        /// </summary>
        public ICommand IsVisibleCommand
        {
            get { return new RelayCommand(IsVisible); }
        }

        /// <summary>
        /// Se ejecuta cuando la ventana se encuentra visible en la aplicacion
        /// </summary>
        private void IsVisible()
        {
        }

        /// <summary>
        /// Obtiene el comando para mostrar cuadro de dialogo de ayuda
        /// </summary>
        public ICommand ShowHelpCommand
        {
            // The command parameter is a resource key, so the help text shown depends on the key
            // passed by the view.
            get { return new RelayCommand<string>(ShowHelp); }
        }

        /// <summary>
        /// Despliega dialogo de ayuda
        /// </summary>
        private async void ShowHelp(string key)
        {
            // An unknown key yields whatever GetResource returns for a missing entry, and that
            // value is shown as the message body.
            await dialogService.ShowMessage(settingsService.GetResource(key),
                                                        settingsService.GetResource("ApplicationName"));
        }

        protected override void ValidateSelf()
        {
        }
    }
}

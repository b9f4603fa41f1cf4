/*
 * Represents one store location in a list. Selecting it opens the store detail page, and a second
 * command hands its coordinates to the Waze app. Both commands first write this instance into the
 * stores page's SelectedStore, so that page holds the chosen store. Services come from the service
 * locator in the constructor. The Waze flow branches on the platform flag from the phone service,
 * with the URL template and store links read from settings.
 */
using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Enumerations;
using DalviDex.Logic.Models;
using DalviDex.Shared.Services.Contracts;
using CommonServiceLocator;
using System.Windows.Input;
using System;

namespace DalviDex.Logic.ViewModels.Domain
{
    /// <summary>
    /// This class keep an store location
    /// </summary>
    public class StoreViewModel : LocationViewModel, ILocation
    {
        private ILocalNavigationService navigationService;
        private IPhoneService phoneService;
        private ISettingsService settingsService;

        public StoreViewModel()
        {
            this.navigationService = ServiceLocator.Current.GetInstance<ILocalNavigationService>();
            this.settingsService = ServiceLocator.Current.GetInstance<ISettingsService>();
            this.phoneService = ServiceLocator.Current.GetInstance<IPhoneService>();
        }
        /// <summary>
        /// Defaults to true; when false, Select does nothing, so the row stays non-interactive.
        /// </summary>
        public bool HasInteraction { get; set; } = true;

        public string Phone { get; set; }

        public string Schedules { get; set; }

        public string Services { get; set; }

        public int CityId { get; set; }

        public string City { get; set; }

        public string Type { get; set; }

        public bool AlwaysOpen { get; set; }

        public string Description { get; set; }

        public string Icon { get; set; }

        public StoreContext StoreContext { get; set; }

        #region SelectedTabValue
        /// <summary>
        /// Computed on each read from StoreContext; any context other than Services, including the
        /// default branch, yields the schedules text.
        /// </summary>
        public string SelectedTabValue
        {
            get
            {
                switch (StoreContext)
                {
                    case StoreContext.Schedules:
                        return this.Schedules;
                    case StoreContext.Services:
                        return this.Services;
                    default:
                        return Schedules;
                }
            }
        }
        #endregion

        #region Commands

        public ICommand SelectCommand
        {
            get { return new RelayCommand(this.Select); }
        }

        public ICommand GoToWazeCommand
        {
            get { return new RelayCommand(this.GoToWaze); }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Metodo que permite seleccionar un tienda
        /// </summary>
        private void Select()
        {
            if (this.HasInteraction)
            {
                // SelectedStore is written before navigation so the detail page finds this store,
                // and the detail metric is recorded after the page change.
                IStoresPageViewModel storePage = ServiceLocator.Current.GetInstance<IStoresPageViewModel>();
                storePage.SelectedStore = this;
                this.navigationService.NavigateTo("StoreDetail");
                storePage.MetricsStoreDetail();
            }
        }

        /// <summary>
        /// Metodo que permite llevar al usuario hasta la página de waze
        /// </summary>
        private void GoToWaze()
        {
            IStoresPageViewModel storePage = ServiceLocator.Current.GetInstance<IStoresPageViewModel>();
            storePage.SelectedStore = this;

            
            if (this.phoneService.IsiOS)
            {
                GoToWazeIOS();
            }
            else
            {
                GoToWazeAndroid();
            }
        }

        /// <summary>
        /// Metodo que permite abrir la aplicación de waze ó llevar al usuario a descargar la aplicación si 
        /// no se encuentra instalada
        /// </summary>
        private void GoToWazeAndroid()
        {
            try
            {
                // Each coordinate is turned into text and any comma replaced with a dot, so a
                // value written 4,6097 becomes 4.6097 and the URL always carries dot decimals.
                var latitud = this.Latitude.ToString().Replace(',', '.');
                var longitud = this.Longitude.ToString().Replace(',', '.');

                this.phoneService.OpenUrl(string.Format(this.settingsService.GetSetting("WazeNavigationUrl"), latitud, longitud));
            }
            catch
            {
                // If building or opening the Waze URL throws, the Google Play listing for Waze is
                // opened instead.
                this.phoneService.OpenUrl(this.settingsService.GetSetting("GooglePlayWaze"));
            }
        }

        /// <summary>
        /// Metodo que permite abrir la aplicación de waze ó llevar al usuario a descargar la aplicación si 
        /// no se encuentra instalada
        /// </summary>
        private void GoToWazeIOS()
        {
            if (this.phoneService.CanOpenUrl("waze://"))
            {
                var latitud = this.Latitude.ToString().Replace(',','.');
                var longitud = this.Longitude.ToString().Replace(',', '.');

                this.phoneService.OpenUrl(string.Format(this.settingsService.GetSetting("WazeNavigationUrl"), latitud, longitud));
            }
            else
            {
                this.phoneService.OpenUrl(this.settingsService.GetSetting("AppStoreWaze"));
            }
        }

        #endregion
    }
}

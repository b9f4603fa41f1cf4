namespace DalviDex.Logic.Contracts.ViewModels
{
    using DalviDex.Logic.Enumerations;
    using DalviDex.Logic.ViewModels.Domain;
    using System;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using System.Windows.Input;

    /// <summary>
    /// Interface que define el contrato entre la vista y el modelo de vista
    /// correspondiente al menú principal.
    /// </summary>
    public interface IMenuPageViewModel
    {
        /// <summary>
        /// Tells the city selection which flow opened it, for example login, re-registration or the
        /// stores page.
        /// </summary>
        SelectCityContext CityContext { get; set; }
        /// <summary>
        /// Cities offered for selection. SelectedCity is expected to be one of these items.
        /// </summary>
        ObservableCollection<LocationViewModel> Cities { get; set; }
        
        /// <summary>
        /// Obtiene los puntos del participante.
        /// </summary>
        Task GetUserPoints(bool showProgess = false);

        /// <summary>
        /// Carga las opciones del menu
        /// </summary>
        void LoadMenuOptions();

        /// <summary>
        /// Obtener las opciones del menu de cuada punto.
        /// </summary>
        void LoadPointsOptions();

        /// <summary>
        /// Cargar las ciudades.
        /// </summary>
        Task LoadCities();

        /// <summary>
        /// Obtener la ciudad seleccionada.
        /// </summary>
        LocationViewModel SelectedCity { get; set; }

        /// <summary>
        /// Obtener o establecer la fecha con la que se produce la sesion del usaurio.
        /// </summary>
        DateTime SessionStartTime { get; set; }

        /// <summary>
        /// Permite verificar si hay un error cargando puntos.
        /// </summary>
        bool HasPointsError { get; set; }

        /// <summary>
        /// Permite guardar la información del participante.
        /// </summary>
        UserViewModel User { get; set; }

        /// <summary>
        /// Permite guardar la ciudad mas cercana al participante.
        /// </summary>
        void GetNearestCityUser();

        /// <summary>
        /// Enviar la sesión a las métricas
        /// </summary>
        void MetricSessionApplication();

        /// <summary>
        /// Interface que define el contrato entre la vista y el modelo de vista
        /// correspondiente a actualizar la información del usuario.
        /// </summary>
        IUpdateUserProfileViewModel UpdateUserProfileView { get; set; }

        /// <summary>
        /// Obtiene el command para hacer logout de la aplicación
        /// </summary>
        ICommand LogoutCommand { get; }
    }
}

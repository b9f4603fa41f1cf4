using DalviDex.Logic.Messages;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Input;
using DalviDex.Logic.ViewModels.Domain;

namespace DalviDex.Logic.Models
{
    /// <summary>
    /// Indica cuál es la actividad realizada mediante seguimiento por GPS
    /// </summary>
    public enum ActivityType
    {
        /// <summary>
        /// Implicit values 0 to 3 in declaration order, so Other is the default. Inserting a member
        /// shifts the values of the members after it.
        /// </summary>
        Other,
        AutomotiveNavigation,
        Fitness,
        OtherNavigation
    }

    /// <summary>
    /// Clase que contiene la información de ubicación del dispositivo
    /// </summary>
    public interface ILocation
    {
        /// <summary>
        /// Nombre de la ubicación
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Descripción de la ubicación
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Obtiene la latitud
        /// </summary>
        double Latitude { get; set; }

        /// <summary>
        /// Obtiene la longitud
        /// </summary>
        double Longitude { get; set; }

        /// <summary>
        /// Obtiene la analítica de la información
        /// </summary>
        string Icon { get; set; }

        /// <summary>
        /// Comando que seleciona un punto dentro del mapa.
        /// </summary>
        ICommand SelectCommand { get; }
    }
}

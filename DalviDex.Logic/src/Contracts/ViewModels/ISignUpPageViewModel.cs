using GalaSoft.MvvmLight.Ioc;
using DalviDex.Logic.Messages;
using DalviDex.Logic.Models;
using DalviDex.Logic.Resources;
using DalviDex.Logic.ViewModels.Domain;

namespace DalviDex.Logic.Contracts.ViewModels
{
	/// <summary>
	/// Interfaz para el viewmodel del SignUpPage.
	/// </summary>
	public interface ISignUpPageViewModel
	{
        /// <summary>
        /// Obtiene o establece el estado del registro.
        /// </summary>
        bool Registering { get; set; }

        /// <summary>
        /// Enables or disables the register action in the view.
        /// </summary>
        bool IsRegisterEnabled { get; set; }
        /// <summary>
        /// User data filled in by the registration form.
        /// </summary>
        UserViewModel User { get; set; }
    }
}

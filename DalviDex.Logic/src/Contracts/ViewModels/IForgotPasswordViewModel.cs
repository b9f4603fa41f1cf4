using DalviDex.Logic.Models;
using DalviDex.Logic.Resources;
using DalviDex.Logic.Messages;
using GalaSoft.MvvmLight.Ioc;

namespace DalviDex.Logic.Contracts.ViewModels
{
    /// <summary>
    /// Interface que define el contrato entre la vista y el viewmodel.
    /// </summary>
   public interface IForgotPasswordViewModel
	{
        /// <summary>
        /// Email address entered for the password reset.
        /// </summary>
        string Email { get; set; }
        /// <summary>
        /// Whether the forgot-password popup is shown.
        /// </summary>
        bool IsOpen { get; set; }
	}
}

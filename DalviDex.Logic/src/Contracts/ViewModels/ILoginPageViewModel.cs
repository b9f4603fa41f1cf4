using DalviDex.Logic.Models;
using DalviDex.Logic.Resources;
using DalviDex.Logic.Messages;
using GalaSoft.MvvmLight.Ioc;

namespace DalviDex.Logic.Contracts.ViewModels
{
    /// <summary>
    /// Interface que define el contrato entre la vista y el viewmodel.
    /// </summary>
    public interface ILoginPageViewModel
    {
        /// <summary>
        /// Nested view model for the forgot-password popup shown from the login page.
        /// </summary>
        IForgotPasswordViewModel ForgotPasswordView { get; set; }

        /// <summary>
        /// Enables or disables the login action in the view.
        /// </summary>
        bool IsLoginEnabled { get; set; }
    }
}

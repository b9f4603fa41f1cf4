using DalviDex.Logic.Models;
using DalviDex.Logic.Resources;
using DalviDex.Logic.Messages;
using GalaSoft.MvvmLight.Ioc;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.ViewModels.Domain;

namespace DalviDex.Logic.Contracts.ViewModels
{
    /// <summary>
    /// Interface que define el contrato entre la vista y el viewmodel.
    /// </summary>
   public interface IUpdateUserProfileViewModel
    {
        /// <summary>
        /// User data edited in the profile update form.
        /// </summary>
        UserViewModel User { get; set; }
    }
}

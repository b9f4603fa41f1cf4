using System;
using System.Threading.Tasks;

namespace DalviDex.Shared.Services.Contracts
{
    /// <summary>
    /// Servicio de mensajes y de indicador de progreso
    /// </summary>
    public interface IDialogService
    {
        /// <summary>
        /// Muestra un mensaje con un solo botón; termina cuando el mensaje se cierra
        /// </summary>
        Task ShowMessage(string message, string title);

        /// <summary>
        /// Muestra un mensaje con dos botones; retorna true si se escoge el de confirmación
        /// </summary>
        Task<bool> ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText, Action<bool> afterHideCallback = null);

        void ShowProgress();

        void HideProgress();
    }
}

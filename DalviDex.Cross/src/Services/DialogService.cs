using System;
using System.Linq;
using System.Threading.Tasks;
using DalviDex.Logic.Resources;
using DalviDex.Shared.Services.Contracts;
using Xamarin.Forms;

namespace DalviDex.Cross.Services
{
    /// <summary>
    /// Shows the messages as alerts of the page on top and the progress indicator through the
    /// platform's context (App.Context).
    /// </summary>
    public class DialogService : IDialogService
    {
        #region Propiedades Privadas

        /// <summary>
        /// The page on top: the last modal page if one is open, otherwise the current page of the
        /// navigator that is shown.
        /// </summary>
        private static Page CurrentPage
        {
            get
            {
                var page = Application.Current.MainPage;
                if (page.Navigation.ModalStack.Count > 0)
                    page = page.Navigation.ModalStack.Last();
                while (page is FlyoutPage || page is NavigationPage)
                    page = page is FlyoutPage flyout ? flyout.Detail : ((NavigationPage)page).CurrentPage;
                return page;
            }
        }

        #endregion Propiedades Privadas

        #region Métodos Públicos

        public Task ShowMessage(string message, string title)
        {
            return CurrentPage.DisplayAlert(title, message, AppResources.AcceptButtonText);
        }

        /// <summary>
        /// Returns true when the confirm button is chosen; the callback, if given, gets the same
        /// answer once the alert is closed.
        /// </summary>
        public async Task<bool> ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText, Action<bool> afterHideCallback = null)
        {
            var result = await CurrentPage.DisplayAlert(title, message, buttonConfirmText, buttonCancelText);
            afterHideCallback?.Invoke(result);
            return result;
        }

        public void ShowProgress()
        {
            App.Context.ShowProgressDialog();
        }

        public void HideProgress()
        {
            App.Context.HideProgressDialog();
        }

        #endregion Métodos Públicos
    }
}

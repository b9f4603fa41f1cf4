namespace DalviDex.Logic.ViewModels.Pages
{
    using GalaSoft.MvvmLight;
    using DalviDex.Logic.Contracts.ViewModels;
    using DalviDex.Logic.ViewModels.Domain;

    /// <summary>
    /// Defines the SubMenuPageViewModel class. It holds the menu option whose sub menu is shown;
    /// the option sets itself here when the user chooses it.
    /// </summary>
    public class SubMenuPageViewModel : ViewModelBase, ISubMenuPageViewModel
    {
        #region Attributes

        private MenuItemViewModel selectedOption;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the option chosen by the user; its SubMenu holds the options shown.
        /// </summary>
        public MenuItemViewModel SelectedOption
        {
            get
            {
                return this.selectedOption;
            }

            set
            {
                this.Set(ref this.selectedOption, value);
            }
        }
        #endregion
    }
}

using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.Contracts.ViewModels;
using CommonServiceLocator;

namespace DalviDex.Logic.ViewModels.Domain
{
    /// <summary>
    /// This class keep a custom shopping list
    /// </summary>
    public class ShoppingListViewModel : ViewModelBase
    {
        private string name;

        public int Id { get; set; }

        /// <summary>
        /// Name of the list; the new list form writes it
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                this.Set(ref name, value);
            }
        }

        #region Commands

        /// <summary>
        /// Gets the SelectCommand command.
        /// </summary>
        public ICommand SelectCommand
        {
            get { return new RelayCommand(this.Select); }
        }

        /// <summary>
        /// Gets the DeleteCommand command.
        /// </summary>
        public ICommand DeleteCommand
        {
            get { return new RelayCommand(this.Delete); }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Opens the products of this list
        /// </summary>
        private void Select()
        {
            IShoppingListPageViewModel shoppingListPage = ServiceLocator.Current.GetInstance<IShoppingListPageViewModel>();
            shoppingListPage.SelectedShoppingList = this;
            shoppingListPage.LoadCustomProductList();
        }

        /// <summary>
        /// Deletes this list, after the user confirms
        /// </summary>
        private void Delete()
        {
            IShoppingListPageViewModel shoppingListPage = ServiceLocator.Current.GetInstance<IShoppingListPageViewModel>();
            shoppingListPage.SelectedShoppingList = this;
            shoppingListPage.DeleteShoppingList();
        }

        #endregion
    }
}

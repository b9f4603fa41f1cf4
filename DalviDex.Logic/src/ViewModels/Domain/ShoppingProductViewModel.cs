using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.Contracts.ViewModels;
using CommonServiceLocator;

namespace DalviDex.Logic.ViewModels.Domain
{
    /// <summary>
    /// This class keep a product of a shopping list
    /// </summary>
    public class ShoppingProductViewModel : ViewModelBase
    {
        private string name;
        private string quantity;
        private bool selected;

        public int Id { get; set; }

        public string PLU { get; set; }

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

        /// <summary>
        /// Quantity as the user types it; validation checks that it holds digits only
        /// </summary>
        public string Quantity
        {
            get
            {
                return quantity;
            }

            set
            {
                this.Set(ref quantity, value);
            }
        }

        /// <summary>
        /// Product already taken (checked in the list)
        /// </summary>
        public bool Selected
        {
            get
            {
                return selected;
            }

            set
            {
                this.Set(ref selected, value);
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
        /// Gets the EditCommand command.
        /// </summary>
        public ICommand EditCommand
        {
            get { return new RelayCommand(this.Edit); }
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
        /// Checks or unchecks the product and saves it
        /// </summary>
        private void Select()
        {
            IShoppingListPageViewModel shoppingListPage = ServiceLocator.Current.GetInstance<IShoppingListPageViewModel>();
            this.Selected = !this.Selected;
            shoppingListPage.SelectedProduct = this;
            shoppingListPage.UpdateProductList();
        }

        /// <summary>
        /// Opens the edit form with this product
        /// </summary>
        private void Edit()
        {
            IShoppingListPageViewModel shoppingListPage = ServiceLocator.Current.GetInstance<IShoppingListPageViewModel>();
            shoppingListPage.SelectedProduct = this;
            shoppingListPage.IsVisibleUpdateProduct();
        }

        /// <summary>
        /// Deletes this product, after the user confirms
        /// </summary>
        private void Delete()
        {
            IShoppingListPageViewModel shoppingListPage = ServiceLocator.Current.GetInstance<IShoppingListPageViewModel>();
            shoppingListPage.SelectedProduct = this;
            shoppingListPage.DeleteProductList();
        }

        #endregion
    }
}

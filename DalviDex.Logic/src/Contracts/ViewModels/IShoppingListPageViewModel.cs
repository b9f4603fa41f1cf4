using DalviDex.Logic.ViewModels.Domain;

namespace DalviDex.Logic.Contracts.ViewModels
{
    /// <summary>
    /// Interface para establecer la comunicacion entre la vista y el view model
    /// de lista de compras.
    /// </summary>
	public interface IShoppingListPageViewModel
	{
        /// <summary>
        /// Obtiene o establece el objeto lista de compras
        /// </summary>
        ShoppingListViewModel SelectedShoppingList { get; set; }

        /// <summary>
        /// Obtiene o establece el producto selccionado
        /// </summary>
        ShoppingProductViewModel SelectedProduct { get; set; }
       
        /// <summary>
        /// Obtiene la lista de productos recomendados de la API
        /// </summary>
        void LoadRecommendedProducts();

        /// <summary>
        /// Elimina una lista de compras altenrativa
        /// </summary>
        void DeleteShoppingList();

        /// <summary>
        /// Obtiene la lista de productos de una lista de compras creada
        /// por el usuario
        /// </summary>
        void LoadCustomProductList();

        /// <summary>
        /// Elimina un producto de la lista de compras
        /// </summary>
        void DeleteProductList();

        /// <summary>
        /// Actualiza un producto de la lista 
        /// </summary>
        void UpdateProductList();

        /// <summary>
        /// Configura la visibilidad del popup de actualizar un producto.
        /// </summary>
        void IsVisibleUpdateProduct();

        /// <summary>
        /// Obtiene todos las listas de compras daddas por el usuario
        /// </summary>
        void GetCustomShoppingList();
    }
}

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using DalviDex.Logic.Models;
using DalviDex.Logic.ViewModels.Domain;

namespace DalviDex.Logic.Contracts.Services
{
	/// <summary>
	/// Contract for the on-device data: static lists for documents, phones, menus and tutorial
	/// steps, plus stored shopping lists, shopping products and favorite promotions.
	/// </summary>
	public interface ILocalDataService
    {
        /// <summary>
        /// Obtener Tipos de documento estaticos.
        /// </summary>
        /// <returns>Lista de Tipos de documento.</returns>
        List<Document> GetDocuments();

        /// <summary>
        /// Obtener los telefonos para el domicilio.
        /// </summary>
        /// <returns>telefonos del domicilio.</returns>
        List<DeliveryPhone> GetDeliveryPhones();

        /// <summary>
        /// Obtener los items del menu de usuario logueado.
        /// </summary>
        List<MenuItem> GetLoggedUserMenuOptions();

        /// <summary>
        /// Obtener los items del menu de usuario anonimo.
        /// </summary>
        List<MenuItem> GetUserAnonymusMenuOptions();

        /// <summary>
        /// Obtener las opciones de puntos.
        /// </summary>
        List<MenuItem> GetPointsMenuOptions();

        /// <summary>
        /// Obtener las opciones de mi cuenta.
        /// </summary>
        List<MenuItem> GetMyAccountMenuOptions();

        /// <summary>
        /// Obtener la lista de los pasos de tutorial.
        /// </summary>
        /// <returns></returns>
        List<MenuItem> GetAnonymousTutorialSteps();
        /// <summary>
        /// Returns the dates used to filter point transactions, as a collection the view can bind
        /// to.
        /// </summary>
        ObservableCollection<TransactionDateViewModel> LoadTransactionDates();

        /// <summary>
        /// Asynchronous setup of the local store. It is awaited separately from the read and write
        /// methods below.
        /// </summary>
        Task Initialize();

        /// <summary>
        /// Obtiene las listas de compras daddas por el usuario
        /// </summary>
        /// <returns>Listas de compras daddas por el usuario</returns>
        Task<List<ShoppingList>> GetCustomShoppingList();

        /// <summary>
        /// Registran las listas de compras daddas por el usuario
        /// </summary>
        Task AddShoppingList(ShoppingList shoppingList);

        /// <summary>
        /// Elimina de la localData las listas de compras daddas por el usuario
        /// </summary>
        Task RemoveShoppingList(int id);

        /// <summary>
        /// Guarda un producto en la lista de compras
        /// </summary>
        Task AddShoppingProduct(ShoppingProduct product);

        /// <summary>
        /// Obtiene los productos de la lista de compras
        /// </summary>
        /// <param name="idShoppingList">Id de la lista de compras a los que pertenezcan</param>
        Task<List<ShoppingProduct>> GetShoppingProduct(int idShoppingList);

        /// <summary>
        /// Actualiza el nombre o la cantidad un producto
        /// </summary>
        /// <param name="product">Datos a actualizar del producto</param>
        Task<int> UpdateShoppingProduct(ShoppingProduct product);

        /// <summary>
        /// Borrar un producto de la lista de productos
        /// </summary>
        /// <param name="id">Id del producto a borrar</param>
        Task RemoveShoppingProduct(int id);

        /// <summary>
        /// Obtiene todos los productos de la lista de compras
        /// </summary>
        Task<List<ShoppingProduct>> GetShoppingProduct();

        /// <summary>
        /// Guarda una promocion en los favoritos
        /// </summary>
        Task SaveFavorite(FavoritePromotion promotion);

        /// <summary>
        /// Remueve una promoción de favoritos
        /// </summary>
        /// <param name="promotionId">Id de la promoción</param>
        Task RemoveFavoritePromotion(string promotionId);

        /// <summary>
        /// Obtiene la lista de promociones favoritas del usuario.
        /// </summary>
        /// <returns>Lista de promociones favoritas</returns>
        Task<List<FavoritePromotion>> GetFavoritePromotions();

        /// <summary>
        /// Verifica si la promoción está en favoritos
        /// </summary>
        /// <param name="promotionId">Id de la promoción</param>
        /// <returns>La información de la promoción</returns>
        Task<FavoritePromotion> GetFavoritePromotion(string promotionId);

        /// <summary>
        /// Elimina todas las tablas registradas en la base de datos local.
        /// </summary>
        /// <returns>tarea asincronica</returns>
        Task DeleteTables();
    }
}

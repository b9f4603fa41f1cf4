/*
 * Local data for the app: menu and catalog lists read from settings and deserialized from JSON, a
 * rolling twelve-month list of transaction dates, and SQLite storage for shopping lists, their
 * products and favorite promotions. The constructor resolves its services through the service
 * locator and opens one async connection that every database method shares. Initialize creates the
 * three tables, so it needs to have run before the table methods are used. Removing a shopping
 * list also removes the products that point to it through ShoppingListId, and DeleteTables empties
 * all three tables by reusing the remove methods.
 */
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Models;
using DalviDex.Logic.ViewModels.Domain;
using DalviDex.Shared.Services.Contracts;
using CommonServiceLocator;
using SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace DalviDex.Logic.Services
{
    public class LocalDataService : ILocalDataService
    {
        #region CTOR/Dependency Section
        private ISettingsService settingsService;
        private IJsonService jsonService;
        private IDbConnectionService dbConnectionService;        
        #endregion

        #region Private Member Section
        /// <summary>
        /// Single connection created in the constructor and used by every table method below.
        /// </summary>
        private SQLiteAsyncConnection database;
        #endregion

        #region CTOR/Dependency Section
        public LocalDataService()
        {
            //Get dependency reference
            settingsService = ServiceLocator.Current.GetInstance<ISettingsService>();
            jsonService = ServiceLocator.Current.GetInstance<IJsonService>();

            dbConnectionService = ServiceLocator.Current.GetInstance<IDbConnectionService>();

            // The connection string comes from the injected connection service.
            database = new SQLiteAsyncConnection(dbConnectionService.GetConnection());
        }
        #endregion

        #region Public Member Section
        /// <summary>
        /// sqlite-net CreateTableAsync creates a table only when it does not exist yet, so calling
        /// this again on an existing database keeps its rows.
        /// </summary>
        public async Task Initialize()
        {
            try
            {
                await database.CreateTableAsync<ShoppingList>();
                await database.CreateTableAsync<ShoppingProduct>();
                await database.CreateTableAsync<FavoritePromotion>();
            }
            catch (Exception)
            {
                // Any failure is swallowed after the break, so the returned task still completes
                // normally and callers get no error.
                Debugger.Break();
            }
        }

        /// <summary>
        /// The setting value is passed straight to the deserializer, so each source setting holds
        /// content the JSON service can read; the menu and tutorial getters below follow the same
        /// pattern with their own keys.
        /// </summary>
        public List<Document> GetDocuments()
        {
            var jsonFile = settingsService.GetSetting("DocumentTypesSource");
            return jsonService.Deserialize<List<Document>>(jsonFile);
        }

        public List<DeliveryPhone> GetDeliveryPhones()
        {
            var jsonFile = settingsService.GetSetting("DeliveryPhonesSource");
            return jsonService.Deserialize<List<DeliveryPhone>>(jsonFile);
        }

        public List<MenuItem> GetLoggedUserMenuOptions()
        {
            var jsonFile = settingsService.GetSetting("LoggedUserMenuOptionsSource");
            return jsonService.Deserialize<List<MenuItem>>(jsonFile);
        }

        /// <summary>
        /// Same MenuItem shape as the logged-user menu, read from a separate setting for users who
        /// are not signed in.
        /// </summary>
        public List<MenuItem> GetUserAnonymusMenuOptions()
        {
            var jsonFile = settingsService.GetSetting("AnonymusUserMenuOptionsSource");
            return jsonService.Deserialize<List<MenuItem>>(jsonFile);
        }


        public List<MenuItem> GetPointsMenuOptions()
        {
            var jsonFile = settingsService.GetSetting("PointsMenuOptionsSource");
            return jsonService.Deserialize<List<MenuItem>>(jsonFile);
        }

        public List<MenuItem> GetMyAccountMenuOptions()
        {
            var jsonFile = settingsService.GetSetting("MyAccountMenuOptionsSource");
            return jsonService.Deserialize<List<MenuItem>>(jsonFile);
        }

        public List<MenuItem> GetAnonymousTutorialSteps()
        {
            var jsonFile = settingsService.GetSetting("AnonymousTutorialStepsSource");
            return jsonService.Deserialize<List<MenuItem>>(jsonFile);
        }


        /// <summary>
        /// Returns twelve entries, newest first, starting with the current month. For example, if
        /// the current month is 2, the entries have months 2, 1, then 12, 11 and so on of the
        /// previous year.
        /// </summary>
        public ObservableCollection<TransactionDateViewModel> LoadTransactionDates()
        {
            var result = new ObservableCollection<TransactionDateViewModel>();

            var now = DateTime.Now;
            // Month names in Description come from the es-ES culture, whatever the device culture
            // is.
            var monthsInFormat = new CultureInfo("es-ES").DateTimeFormat;

            for (int i = 0; i < 12; ++i)
            {
                // Month is the plain number without zero padding, such as "2", not "02".
                result.Add(new TransactionDateViewModel
                {
                    Year = now.Year.ToString(),
                    Month = now.Month.ToString(),
                    Description = monthsInFormat.GetMonthName(now.Month) + " " + now.Year
                });
                // AddMonths moves the year back when it crosses January; only Year and Month are
                // read, so the day is irrelevant.
                now = now.AddMonths(-1);
            }
            return result;

        }

        public async Task AddShoppingProduct(ShoppingProduct product)
        {
            await database.InsertAsync(product);
        }

        /// <summary>
        /// Returns only the products of one list, or an empty list when it has none.
        /// </summary>
        public async Task<List<ShoppingProduct>> GetShoppingProduct(int idShoppingList)
        {
            return await database.Table<ShoppingProduct>().Where(x => x.ShoppingListId == idShoppingList).ToListAsync();
        }
        public async Task<List<ShoppingProduct>> GetShoppingProduct()
        {
            return await database.Table<ShoppingProduct>().ToListAsync();
        }

        /// <summary>
        /// Rows are matched by primary key; the result is the number of rows changed, 0 when no row
        /// has that key.
        /// </summary>
        public async Task<int> UpdateShoppingProduct(ShoppingProduct product)
        {
            return await database.UpdateAsync(product);
        }

        /// <summary>
        /// An id with no row is a no-op; only an existing product is deleted by its key.
        /// </summary>
        public async Task RemoveShoppingProduct(int id)
        {
            var product = await database.Table<ShoppingProduct>().Where(c => c.Id == id).FirstOrDefaultAsync();
            if (product != null)
            {
                await database.DeleteAsync<ShoppingProduct>(product.Id);
            }
        }


        public async Task AddShoppingList(ShoppingList shoppingList)
        {
            await database.InsertAsync(shoppingList);
        }

        public async Task<List<ShoppingList>> GetCustomShoppingList()
        {
            return await database.Table<ShoppingList>().ToListAsync();
        }

        /// <summary>
        /// Products are deleted one by one before the list row, so no product keeps pointing to a
        /// removed list.
        /// </summary>
        public async Task RemoveShoppingList(int id)
        {
            var products = await database.Table<ShoppingProduct>().Where(c => c.ShoppingListId == id).ToListAsync();

            if (products != null)
            {
                foreach (var product in products)
                {
                    await database.DeleteAsync<ShoppingProduct>(product.Id);
                }
            }

            var shopplingList = await database.Table<ShoppingList>().Where(c => c.Id == id).FirstOrDefaultAsync();

            if (shopplingList != null)
            {
                await database.DeleteAsync<ShoppingList>(shopplingList.Id);
            }

        }

        /// <summary>
        /// Existing rows with the same PromotionId are deleted before the insert, so saving through
        /// here keeps at most one favorite per promotion.
        /// </summary>
        public async Task SaveFavorite(FavoritePromotion promotion)
        {

            await RemoveFavoritePromotion(promotion.PromotionId);

            await database.InsertAsync(promotion);
        }

        /// <summary>
        /// Deletes every matching row, which also clears duplicates stored under the same
        /// PromotionId.
        /// </summary>
        public async Task RemoveFavoritePromotion(string promotionId)
        {

            var promotionInDatabase = await database.Table<FavoritePromotion>().Where(p => p.PromotionId == promotionId).ToListAsync();

            if (promotionInDatabase != null)
            {
                foreach (var promotion in promotionInDatabase)
                {
                    await database.DeleteAsync(promotion);
                }
            }

        }

        public async Task<FavoritePromotion> GetFavoritePromotion(string promotionId)
        {
            // Returns the first match, or null when the promotion is not a favorite.
            return await database.Table<FavoritePromotion>().Where(p => p.PromotionId == promotionId).FirstOrDefaultAsync();
        }

        public async Task<List<FavoritePromotion>> GetFavoritePromotions()
        {
            return await database.Table<FavoritePromotion>().ToListAsync();
        }

        /// <summary>
        /// Only the rows are deleted; the tables themselves stay in place.
        /// </summary>
        public async Task DeleteTables()
        {
            // All three tables are read before any delete, so the loops below work on these saved
            // lists.
            var favorites = await database.Table<FavoritePromotion>().ToListAsync();

            var shoppingProducts = await database.Table<ShoppingProduct>().ToListAsync();

            var shoppingLists = await database.Table<ShoppingList>().ToListAsync();

            if (favorites.Any())
            {
                foreach (var favorite in favorites)
                {
                    // Duplicate PromotionIds cause repeated calls, and the later calls find
                    // nothing to delete.
                    await RemoveFavoritePromotion(favorite.PromotionId);
                }
            }

            if (shoppingProducts.Any())
            {
                foreach (var product in shoppingProducts)
                {
                    await RemoveShoppingProduct(product.Id);
                }
            }

            // By now the products are gone, so RemoveShoppingList finds none and only deletes the
            // list row.
            foreach (var list in shoppingLists)
            {
                await RemoveShoppingList(list.Id);
            }

        }


        #endregion
    }
}

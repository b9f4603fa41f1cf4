/*
 * Loads the user's favorite promotions from local storage and builds a new Favorites collection
 * for display. Before building it, LoadFavorites passes the stored list to
 * DeleteOverduePromotions, which removes every promotion whose end date has passed. The store is
 * then read a second time, so the list shown reflects those removals.
 */
using GalaSoft.MvvmLight;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Helpers;
using DalviDex.Logic.ViewModels.Domain;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System;
using DalviDex.Logic.Models;
using DalviDex.Logic.Contracts.ViewModels;

namespace DalviDex.Logic.ViewModels.Pages
{
    public class FavoritePromotionsPageViewModel : ViewModelBase, IFavoritePromotionsPageViewModel
    {
        private ILocalDataService localDataService;

        public FavoritePromotionsPageViewModel(ILocalDataService localDataService)
        {
            this.localDataService = localDataService;
        }

        /// <summary>
        /// Obtiene o establece la lista de favoritos del usuario
        /// </summary>
        public ObservableCollection<ContentViewModel> Favorites { get; set; }

        public async void LoadFavorites()
        {
            // A new instance is assigned on every call. Bound views keep showing the previous
            // collection until the RaisePropertyChanged at the end of the method.
            this.Favorites = new ObservableCollection<ContentViewModel>();

            var promotions = await this.localDataService.GetFavoritePromotions();
            
            await this.DeleteOverduePromotions(promotions);

            var currentPromotions = await this.localDataService.GetFavoritePromotions();

            ViewModelHelper.SetFavorites(currentPromotions, this.Favorites);

            this.RaisePropertyChanged("Favorites");
        }

        private async Task DeleteOverduePromotions(List<FavoritePromotion> promotions)
        {
            // Compares against local DateTime.Now, so a promotion ending exactly now also counts
            // as overdue. Removals run one at a time, each awaited before the next.
            foreach (FavoritePromotion promotion in promotions.Where(p => p.EndDate <= DateTime.Now))
            {
                await this.localDataService.RemoveFavoritePromotion(promotion.PromotionId);
            }
        }
    }
}

/*
 * Builds the welcome screen's carousel of five slides from localized resource texts and bundled
 * image names. It also provides the skip action, which records the tutorial as presented and moves
 * to the main page. All three services are resolved from the global service locator in the
 * constructor, so they must be registered before this view model is created.
 */
using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.ViewModels.Domain;
using DalviDex.Shared.Services.Contracts;
using CommonServiceLocator;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DalviDex.Logic.ViewModels.Pages
{
    public class WelcomePageViewModel : IWelcomePageViewModel
    {
        private ILocalNavigationService navigationService;
        private ISettingsService settingsService;
        private IDialogService dialogService;

        public WelcomePageViewModel()
        {
            settingsService = ServiceLocator.Current.GetInstance<ISettingsService>();
            navigationService = ServiceLocator.Current.GetInstance<ILocalNavigationService>();
            dialogService = ServiceLocator.Current.GetInstance<IDialogService>();

            SliderImages = new ObservableCollection<ContentViewModel>();

            // This call must stay after the service lookups, because every slide reads its title
            // and subtitle through settingsService. Run any earlier, that field would still be
            // null.
            LoadSlideImages();
        }

        /// <summary>
        /// Obtiene o establece la coleccion de imagenes del slide
        /// </summary>
        public ObservableCollection<ContentViewModel> SliderImages { get; set; }

        /// <summary>
        /// Carga las distintas imagenes que aparecen en el slide de la pantalla de bienvenida
        /// </summary>
        private void LoadSlideImages()
        {
            // Clearing first makes the method repeatable without duplicating slides. When called
            // from the constructor, the collection is already empty.
            SliderImages.Clear();

            // The order of the Add calls is the order of the slides in the collection. Each slide
            // pairs a "Slide...Title" and "Slide...Subtitle" resource with one image file name.
            SliderImages.Add(new ContentViewModel
            {
                Title = settingsService.GetResource("SlideOneTitle"),
                Content = settingsService.GetResource("SlideOneSubtitle"),
                Image = "slide_uno.png"
            });

            SliderImages.Add(new ContentViewModel
            {
                Title = settingsService.GetResource("SlideTwoTitle"),
                Content = settingsService.GetResource("SlideTwoSubtitle"),
                Image = "slide_dos.png"
            });

            SliderImages.Add(new ContentViewModel
            {
                Title = settingsService.GetResource("SlideThreeTitle"),
                Content = settingsService.GetResource("SlideThreeSubtitle"),
                Image = "slide_tres.png"
            });

            SliderImages.Add(new ContentViewModel
            {
                Title = settingsService.GetResource("SlideFourTitle"),
                Content = settingsService.GetResource("SlideFourSubtitle"),
                Image = "slide_cuatro.png"
            });

            SliderImages.Add(new ContentViewModel
            {
                Title = settingsService.GetResource("SlideFiveTitle"),
                Content = settingsService.GetResource("SlideFiveSubtitle"),
                Image = "slide_cinco.png"
            });
        }

        /// <summary>
        /// Obtiene el comando que salta la ventana de bienvenida del aplicativo
        /// </summary>
        public ICommand SkipCommand
        {
            // A new RelayCommand is built on every read of this property.
            get { return new RelayCommand(Skip); }
        }

        /// <summary>
        /// Salta la ventana de bienvenida del aplicativo y navega hasta la pagina de inicio
        /// </summary>
        private void Skip()
        {
            // Navega hasta la pantalla principal
            try
            {
                dialogService.ShowProgress();

                // The flag is stored before navigating, so it is already saved as true even if
                // NavigateTo throws. The finally block hides the progress indicator either way,
                // and since there is no catch, the exception still propagates.
                settingsService.AddOrUpdateStorageValue("WasTutorialPresented", true);
                navigationService.NavigateTo("Main");
            }
            finally
            {
                dialogService.HideProgress();
            }
        }
    }
}

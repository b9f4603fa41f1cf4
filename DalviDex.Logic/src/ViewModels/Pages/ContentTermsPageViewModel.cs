namespace DalviDex.Logic.ViewModels.Pages
{
    using GalaSoft.MvvmLight;
    using DalviDex.Logic.Contracts.Services;
    using DalviDex.Logic.Contracts.ViewModels;

    /// <summary>
    /// Defines the ContentTermsPageViewModel class. It holds the terms and conditions of a content
    /// item or a redemption and opens the page that shows them.
    /// </summary>
    public class ContentTermsPageViewModel : ViewModelBase, IContentTermsPageViewModel
    {
        #region Attributes

        /// <summary>
        /// The navigation service
        /// </summary>
        private ILocalNavigationService navigationService;

        private string termsAndConditions;

        private string pageTitle;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the terms and conditions text.
        /// </summary>
        public string TermsAndConditions
        {
            get
            {
                return this.termsAndConditions;
            }

            set
            {
                this.Set(ref this.termsAndConditions, value);
            }
        }

        /// <summary>
        /// Gets or sets the page title.
        /// </summary>
        public string PageTitle
        {
            get
            {
                return this.pageTitle;
            }

            set
            {
                this.Set(ref this.pageTitle, value);
            }
        }
        #endregion

        #region ViewModel

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentTermsPageViewModel" /> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        public ContentTermsPageViewModel(ILocalNavigationService navigationService)
        {
            this.navigationService = navigationService;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Opens the terms page; callers set TermsAndConditions first.
        /// </summary>
        /// <param name="page">The navigation key of the terms page.</param>
        public void OpenTerms(string page)
        {
            this.navigationService.NavigateTo(page);
        }
        #endregion
    }
}

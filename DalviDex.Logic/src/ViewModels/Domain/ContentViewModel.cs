/*
 * Represents one content item of any kind and lets the view act on it through three commands.
 * ViewDetails switches on Type, stores this item as the selection of the matching page view model
 * resolved from ServiceLocator, then asks that page to load the detail. ShowTerms copies the
 * item's terms and title onto the shared terms page and opens it, while OpenExternalLink records a
 * BuyContent metric with the client and content ids before opening the link. Only IsFavorite and
 * ReminderId raise change notifications; the view sees no change in any other property after
 * binding.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Contracts.ViewModels;
using DalviDex.Logic.Enumerations;
using DalviDex.Shared.Services.Contracts;
using CommonServiceLocator;

namespace DalviDex.Logic.ViewModels.Domain
{
    /// <summary>
    /// This class keep a generic content item: promotions, events, alliances, sweepstakes, coupons,
    /// catalog products, collectible campaigns, notifications and segments
    /// </summary>
    public class ContentViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing fields for the only two properties that notify the view.
        /// </summary>
        private bool isFavorite;
        private string reminderId;

        #region Propiedades

        public string Id { get; set; }

        /// <summary>
        /// Chooses the branch in ViewDetails; a type with no case there opens nothing when tapped.
        /// </summary>
        public ContentType Type { get; set; }

        public string Title { get; set; }

        public string Subtitle { get; set; }

        public string Content { get; set; }

        public string Image { get; set; }

        public double ImageHeight { get; set; }

        public bool IsFeatured { get; set; }

        public DateTime StartingDateTime { get; set; }

        public DateTime EndingDateTime { get; set; }

        public int IdMark { get; set; }

        public bool NotificationDetailsAvailable { get; set; }

        public int PointsByUnit { get; set; }

        public bool AvailableWithPoints { get; set; }

        public bool Reedemable { get; set; }

        public bool HasRedemptionCodes { get; set; }

        public DataType AdditionalInformationDataType { get; set; }

        public int AdditionalInformationFieldLength { get; set; }

        public string AdditionalInformationFieldName { get; set; }

        public string TermsConditions { get; set; }

        public string SocialNetworksLink { get; set; }

        public string SocialNetworksMessage { get; set; }

        public string ExternalLink { get; set; }

        public string Discount { get; set; }

        public string Code { get; set; }

        public CouponType CouponType { get; set; }

        public string FrontImage { get; set; }

        public string BackImage { get; set; }

        public string ShortCode { get; set; }

        public bool ToExpire { get; set; }

        public int Index { get; set; }

        public int NumberStickersCollected { get; set; }

        public string ImageStickers { get; set; }

        public int StickersByPage { get; set; }

        public int StickersByUnit { get; set; }

        public bool Enjoy { get; set; }

        /// <summary>
        /// Favorite promotion; it changes while the detail page is open
        /// </summary>
        public bool IsFavorite
        {
            get
            {
                return isFavorite;
            }

            set
            {
                // Set raises PropertyChanged only when the value differs, so setting the same flag
                // again does not refresh bindings.
                this.Set(ref isFavorite, value);
            }
        }

        /// <summary>
        /// Calendar reminder id; it is set later by the calendar callback
        /// </summary>
        public string ReminderId
        {
            get
            {
                return reminderId;
            }

            set
            {
                // Goes through Set so a bound view sees the id once the callback fills it in.
                this.Set(ref reminderId, value);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the ViewDetailsCommand command. The parameter is the name of the list the item comes from.
        /// </summary>
        public ICommand ViewDetailsCommand
        {
            // Each read builds a new RelayCommand around the same method; nothing is cached.
            get { return new RelayCommand<string>(this.ViewDetails); }
        }

        /// <summary>
        /// Gets the ShowTermsCommand command.
        /// </summary>
        public ICommand ShowTermsCommand
        {
            get { return new RelayCommand(this.ShowTerms); }
        }

        /// <summary>
        /// Gets the OpenExternalLinkCommand command.
        /// </summary>
        public ICommand OpenExternalLinkCommand
        {
            get { return new RelayCommand(this.OpenExternalLink); }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Opens the detail that the content type calls for. Page view models are resolved here, not
        /// in a constructor, because items are built while those singletons are being built.
        /// </summary>
        private void ViewDetails(string source)
        {
            // Every case sets the page's selection to this item first and only then calls its
            // loader, so the selection already points here when loading starts. Any Type without a
            // case, for example one not listed below, leaves the method without doing anything.
            switch (this.Type)
            {
                case ContentType.GeneralPromotion:
                case ContentType.InformativeEvent:
                    var promotionsPage = ServiceLocator.Current.GetInstance<IPromotionsPageViewModel>();
                    promotionsPage.SelectedPromotion = this;
                    // Events of the carousel are announcements; the rest are general promotions.
                    if (this.Type == ContentType.InformativeEvent || source == NotificationType.Carousel.ToString())
                    {
                        // Example: a GeneralPromotion tapped from the list named
                        // NotificationType.Carousel takes this announcement branch, while the same
                        // promotion from any other source takes the general-promotion branch.
                        promotionsPage.MetricsGeneralAnnouncementeDetail();
                    }
                    else
                    {
                        promotionsPage.MetricsGeneralPromotionsDetail();
                    }

                    // The detail is requested after the metric, in both branches.
                    promotionsPage.GetPromotionDetail();
                    break;
                // Uses the same promotions page as general promotions, but its personal-detail
                // loader and no metric call.
                case ContentType.PersonalPromotion:
                    var personalPromotionsPage = ServiceLocator.Current.GetInstance<IPromotionsPageViewModel>();
                    personalPromotionsPage.SelectedPromotion = this;
                    personalPromotionsPage.GetPersonalPromotionDetail();
                    break;
                case ContentType.Alliance:
                    // Alliances and raffles both set SelectedRedemption on the redemption page,
                    // but each loads through its own page view model.
                    ServiceLocator.Current.GetInstance<IRedemptionPageViewModel>().SelectedRedemption = this;
                    ServiceLocator.Current.GetInstance<IAlliancesPageViewModel>().GetAllianceDetail();
                    break;
                case ContentType.Raffle:
                    ServiceLocator.Current.GetInstance<IRedemptionPageViewModel>().SelectedRedemption = this;
                    ServiceLocator.Current.GetInstance<ISweepstakesPageViewModel>().GetSweepstakeDetail();
                    break;
                case ContentType.ProductCatalogPoints:
                    var pointsCatalogPage = ServiceLocator.Current.GetInstance<IPointsCatalogPageViewModel>();
                    pointsCatalogPage.SelectedPointCatalog = this;
                    pointsCatalogPage.GetProductCatalog();
                    break;
                case ContentType.CatalogContinuityCampaign:
                    var collectiblesPage = ServiceLocator.Current.GetInstance<ICollectiblesPageViewModel>();
                    collectiblesPage.SelectedCollectible = this;
                    collectiblesPage.GetCollectibleCards();
                    break;
                // Same collectibles page as the case above, but it fills
                // SelectedCollectibleProduct instead of SelectedCollectible.
                case ContentType.ProductCatalogContinuityCampaign:
                    var collectibleProductsPage = ServiceLocator.Current.GetInstance<ICollectiblesPageViewModel>();
                    collectibleProductsPage.SelectedCollectibleProduct = this;
                    collectibleProductsPage.GetCollectibleProductDetail();
                    break;
                case ContentType.PersonalCoupon:
                    var couponsPage = ServiceLocator.Current.GetInstance<IPersonalCouponsPageViewModel>();
                    couponsPage.SelectedCoupon = this;
                    couponsPage.GetCouponDetail();
                    break;
            }
        }

        /// <summary>
        /// Opens the terms and conditions of the content
        /// </summary>
        private void ShowTerms()
        {
            // The terms and title are copied onto the shared terms page before OpenTerms is called
            // with "ContentTerms".
            var termsAndConditionsPage = ServiceLocator.Current.GetInstance<IContentTermsPageViewModel>();
            termsAndConditionsPage.TermsAndConditions = this.TermsConditions;
            termsAndConditionsPage.PageTitle = this.Title;
            termsAndConditionsPage.OpenTerms("ContentTerms");
        }

        /// <summary>
        /// Opens the external link of the content (buy content)
        /// </summary>
        private async void OpenExternalLink()
        {
            // Resolved outside the try so the catch can still read the error texts.
            var settingsService = ServiceLocator.Current.GetInstance<ISettingsService>();
            // Any exception here ends in the generic error message; as an async void method
            // nothing reaches the command. Example: if menuPage.User is null, reading its Id
            // throws and the message appears instead of the link.
            try
            {
                var menuPage = ServiceLocator.Current.GetInstance<IMenuPageViewModel>();
                var metricData = new Dictionary<string, string>();
                metricData.Add("ClientId", menuPage.User.Id);
                metricData.Add("ContentId", this.Id);
                // The metric is sent before the link opens, so it is recorded even when OpenUrl
                // then throws, as it does on Android when nothing handles the link.
                ServiceLocator.Current.GetInstance<IMetricsCollectorService>().TrackEvent(Metric.BuyContent, metricData);
                ServiceLocator.Current.GetInstance<IPhoneService>().OpenUrl(this.ExternalLink);
            }
            catch
            {
                // Awaited, so the method finishes only after the user closes the message.
                await ServiceLocator.Current.GetInstance<IDialogService>().ShowMessage(settingsService.GetResource("UnexpectedErrorMessage"), settingsService.GetResource("ApplicationName"));
            }
        }

        #endregion
    }
}

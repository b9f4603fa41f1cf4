/*
 * Names the events passed to TrackEvent, covering sign-up and login, content lists and details,
 * redemptions, notifications and store searches.
 */
namespace DalviDex.Logic.Enumerations
{
    /// <summary>
    /// No member has an explicit value, so DeliveryCall is 0 and each later member is one more;
    /// inserting or reordering members shifts every value after the change.
    /// </summary>
    public enum Metric
    {
        /// <summary>
        /// A default Metric value therefore reads as DeliveryCall.
        /// </summary>
        DeliveryCall,
        ExecutionTime,
        MovementsList,
        GeneralPromotionDetail,
        GeneralAnnouncementeDetail,
        CallCenterCall,
        ExperienceSurveyOpen,
        SignUp,
        TermsAbandonedInRegistration,
        Login,
        TermsAbandonedInLogin,
        SweepstakesList,
        AlliancesList,
        AllianceDetail,
        SweepstakeDetail,
        FavoritedPromotion,
        CatalogList,
        ProductCatalogDetail,
        CollectiblesCampaignsList,
        CollectiblesCampaignDetail,
        CollectiblesCampaignProductsPage,
        ShoppingListPage,
        ShoppingListCreated,
        ShareContent,
        BuyContent,
        AllianceRedemption,
        AllianceRedemptionCancelled,
        SweepstakeRedemption,
        SweepstakeRedemptionCancelled,
        RedemptionsList,
        SendRedemptionEmail,
        PersonalCouponsList,
        PersonalPromotionDetail,
        PasswordWebPage,
        ChangeNotificationStatus,
        NotificationDetailOpen,
        ShoppingWebMobileOpen,
        ShoppingAppOpen,
        PaymentsAppDetail,
        StoresPage,
        StoreDetail,
        SearchStoresByCity,
        SearchStoresByService
    }
}

// Stand-in for the Mundo Melrania backend API: the data it keeps (seeded from seed.json).
// Property names are the JSON keys the app reads (its models' JsonProperty names, or their C# names,
// which Newtonsoft matches case-insensitively). Members marked [ServerOnly] are read from the seed
// but never sent to the app.
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace DalviDex.Stubs.ApiServer
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ServerOnlyAttribute : Attribute { }

    /// <summary>Serializes answers without the [ServerOnly] members.</summary>
    public class AnswerContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            if (member.GetCustomAttribute<ServerOnlyAttribute>() != null)
                property.ShouldSerialize = _ => false;
            return property;
        }
    }

    public class SeedData
    {
        public Parameters Parameters { get; set; }
        public List<DocumentTypeItem> DocumentTypes { get; set; } = new();
        public List<City> Cities { get; set; } = new();
        public List<Segment> Segments { get; set; } = new();
        public List<Promotion> GeneralPromotions { get; set; } = new();
        public List<Promotion> CarouselPromotions { get; set; } = new();
        public List<SegmentedEvent> SegmentedEvents { get; set; } = new();
        public List<Alliance> Alliances { get; set; } = new();
        public List<Sweepstake> Sweepstakes { get; set; } = new();
        public List<Product> Catalog { get; set; } = new();
        public List<Collectible> Collectibles { get; set; } = new();
        public List<ProductCollectible> CollectibleProducts { get; set; } = new();
        public List<Store> Stores { get; set; } = new();
        public List<NotificationCategory> NotificationCategories { get; set; } = new();
        public List<Notification> Notifications { get; set; } = new();
        public List<ShoppingProduct> RecommendedProducts { get; set; } = new();
        public List<UserRecord> Users { get; set; } = new();
    }

    public class Parameters
    {
        public string UrlWebClaves { get; set; }
        public string UrlTerms { get; set; }
        public string UrlSatisfactionPoll { get; set; }
        public string ShoppingAppIOS { get; set; }
        public string ShoppingAppAndroid { get; set; }
        public string GooglePlayShoppingApp { get; set; }
        public string AppStoreShoppingApp { get; set; }
        /// <summary>Segment a new client is put in.</summary>
        public int SignUpSegmentId { get; set; } = 1;
        /// <summary>Radius in km of GetStores around the given point.</summary>
        public double StoresRadiusKm { get; set; } = 50;
    }

    public class DocumentTypeItem
    {
        public int Type { get; set; }
        public string Name { get; set; }
    }

    public class City
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class Segment
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Range { get; set; }
        public string Description { get; set; }
    }

    public class Promotion
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Content { get; set; }
        public string Image { get; set; }
        public string ExternalLink { get; set; }
        public string SocialNetworksLink { get; set; }
        public string SocialNetworksMessage { get; set; }
        public string TermsConditions { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime startDate { get; set; }
        public int contentType { get; set; }
        public bool IsFeatured { get; set; }
    }

    public class SegmentedEvent
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Content { get; set; }
        public string Image { get; set; }
        public string ExternalLink { get; set; }
        public string SocialNetworksLink { get; set; }
        public string SocialNetworksMessage { get; set; }
        public string TermsConditions { get; set; }
        public DateTime EndDate { get; set; }
        public bool IsFeatured { get; set; }
        /// <summary>Segment ids the event is shown to.</summary>
        [ServerOnly] public List<int> Segments { get; set; } = new();
    }

    public class Alliance
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public int PointsValue { get; set; }
        public string TermsConditions { get; set; }
        public bool IsFeatured { get; set; }
        public bool Reedemable { get; set; }
        public string Link { get; set; }
        public string SocialNetworksLink { get; set; }
        public string SocialNetworksMessage { get; set; }
        public bool AdditionalInformation { get; set; }
        public int AdditionalInformationDataType { get; set; }
        public int AdditionalInformationFieldLength { get; set; }
        public string AdditionalInformationFieldName { get; set; }
        /// <summary>Name of the allied company (Redemption.nameAllied).</summary>
        [ServerOnly] public string Allied { get; set; }
        [ServerOnly] public int BarcodeType { get; set; } = 8;
        [ServerOnly] public int ValidDays { get; set; } = 30;
    }

    public class Sweepstake
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public int PointsValue { get; set; }
        public int RaffleType { get; set; }
        public bool IsFeatured { get; set; }
        public string Link { get; set; }
        public string SocialNetworksLink { get; set; }
        public string SocialNetworksMessage { get; set; }
        public string TermsConditions { get; set; }
        /// <summary>Date of the draw: the participations expire then.</summary>
        [ServerOnly] public DateTime DrawDate { get; set; }
    }

    public class Product
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Content { get; set; }
        public string Image { get; set; }
        public int PointsValue { get; set; }
        public string TermsConditions { get; set; }
        public string SocialNetworkText { get; set; }
        public string SocialNetworksLink { get; set; }
        public string ExternalLink { get; set; }
        public bool IsFeatured { get; set; }
    }

    public class Collectible
    {
        public string Id { get; set; }
        public int Index { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Content { get; set; }
        public string Image { get; set; }
        public string TermsConditions { get; set; }
        public bool IsFeatured { get; set; }
        public string ImageStickers { get; set; }
        public int StickersByPage { get; set; }
        public string SocialNetworksLink { get; set; }
        public string SocialNetworksMessage { get; set; }
        public string ExternalLink { get; set; }
    }

    public class ProductCollectible
    {
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
        [JsonProperty("subtitle")] public string Subtitle { get; set; }
        [JsonProperty("description")] public string Content { get; set; }
        [JsonProperty("pointsValue")] public int PointsValue { get; set; }
        [JsonProperty("image")] public string Image { get; set; }
        [JsonProperty("termsConditions")] public string TermsConditions { get; set; }
        [JsonProperty("socialNetworkText")] public string SocialNetworkText { get; set; }
        [JsonProperty("socialNetworksLink")] public string SocialNetworksLink { get; set; }
        [JsonProperty("link")] public string ExternalLink { get; set; }
        [JsonProperty("highlighted")] public bool IsFeatured { get; set; }
        [JsonProperty("stickersValue")] public int StickersValue { get; set; }
        /// <summary>Id of the collectible campaign the product belongs to.</summary>
        [ServerOnly] public string CampaignId { get; set; }
    }

    public class Store
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string Schedules { get; set; }
        public bool AlwaysOpen { get; set; }
        public int City { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public List<StoreService> Services { get; set; } = new();
        public StoreType Type { get; set; } = new();
    }

    public class StoreService
    {
        public string Service { get; set; }
    }

    public class StoreType
    {
        public string Name { get; set; }
    }

    public class NotificationCategory
    {
        public int IdCategory { get; set; }
        public string Name { get; set; }
    }

    public class Notification
    {
        [JsonProperty("idNotification")] public int IdNotification { get; set; }
        [JsonProperty("text")] public string Text { get; set; }
        [JsonProperty("idContentType")] public int? IdContentType { get; set; }
        [JsonProperty("idContent")] public int? IdContent { get; set; }
        [JsonProperty("dateSend")] public DateTime DateSend { get; set; }
        [JsonProperty("dateExpire")] public DateTime DateExpire { get; set; }
        [JsonProperty("idMark")] public int IdMark { get; set; }
        [JsonProperty("publish")] public bool Publish { get; set; }
        [JsonProperty("status")] public int Status { get; set; }
        /// <summary>Null: sent to everyone; otherwise only to this client.</summary>
        [ServerOnly] public string UserId { get; set; }
    }

    public class ShoppingProduct
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string PLU { get; set; }
        public int Quantity { get; set; }
        public bool Selected { get; set; }
    }

    public class Transaction
    {
        public string Id { get; set; }
        public DateTime Date { get; set; }
        public string Concept { get; set; }
        public string Shop { get; set; }
        public int Points { get; set; }
        public int? ExtraPoints { get; set; }
    }

    public class Coupon
    {
        public string Shop { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string Code { get; set; }
        public string ShortCode { get; set; }
        public DateTime StartDateEmission { get; set; }
        public DateTime EndDateRedemption { get; set; }
        public bool ToExpire { get; set; }
        public int CouponType { get; set; }
        public string FrontImage { get; set; }
        public string BackImage { get; set; }
        public string Terms { get; set; }
        public string ImageSize { get; set; }
    }

    public class Participation
    {
        public string Code { get; set; }
        public string Value { get; set; }
    }

    public class Redemption
    {
        [JsonProperty("idRedemption")] public string Id { get; set; }
        [JsonProperty("idConcept")] public int IdConcept { get; set; }
        [JsonProperty("descriptionConcept")] public string Description { get; set; }
        [JsonProperty("nameConcept")] public string NameConcept { get; set; }
        [JsonProperty("nameAllied")] public string NameAllied { get; set; }
        [JsonProperty("dateExpire")] public DateTime DateExpire { get; set; }
        [JsonProperty("idConceptType")] public int ConceptType { get; set; }
        [JsonProperty("dateRedemption")] public DateTime DateRedemption { get; set; }
        [JsonProperty("quantity")] public int Quantity { get; set; }
        [JsonProperty("totalPoints")] public int TotalPoints { get; set; }
        public string Image { get; set; }
        [JsonProperty("idBarcodeType")] public int BarcodeType { get; set; }
        [JsonProperty("toExpire")] public bool ToExpire { get; set; }
        [JsonProperty("terms")] public string Terms { get; set; }
        [JsonProperty("code")] public string Code { get; set; }
        public bool AdditionalInformation { get; set; }
        public string AdditionalInformationFieldName { get; set; }
        public List<Participation> Codes { get; set; }
        public List<int> Numbers { get; set; }
    }

    /// <summary>A client of the programme, as the server keeps it.</summary>
    public class UserRecord
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int DocumentType { get; set; }
        public string DocumentNumber { get; set; }
        public string MobileNumber { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        /// <summary>The points passcode asked for on each redemption.</summary>
        public string Passcode { get; set; }
        public bool ShowTerms { get; set; }
        public bool FlagNotifications { get; set; } = true;
        public int? IdCity { get; set; }
        public bool UserTemp { get; set; }
        public int SegmentId { get; set; } = 1;
        public int AvailablePoints { get; set; }
        public int? ExpirationPoints { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public List<Transaction> Transactions { get; set; } = new();
        public List<Coupon> Coupons { get; set; } = new();
        public List<Redemption> Redemptions { get; set; } = new();
        /// <summary>Stickers collected, by collectible campaign id.</summary>
        public Dictionary<string, int> Stickers { get; set; } = new();
    }
}

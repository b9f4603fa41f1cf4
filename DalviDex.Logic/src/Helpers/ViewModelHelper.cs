/*
 * Converts between backend models and the view models that pages bind to, in both directions. The
 * Set methods fill an existing view model or collection from models and responses, and the Get
 * methods build request models from view model state. Most list setters clear their target first,
 * but SetFavorites and SetPersonalPromotions append. Alliances, sweepstakes and catalog products
 * share one availability rule: a zero balance is never enough. The distance helpers rank stores
 * and cities with the private great-circle routine, and GetListStickers lays out numbered sticker
 * pages for an album.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using DalviDex.Logic.Models;
using DalviDex.Logic.Models.Responses;
using DalviDex.Logic.ViewModels.Domain;
using DalviDex.Logic.ViewModels.Pages;
using Document = DalviDex.Logic.Models.Document;

namespace DalviDex.Logic.Helpers
{
    /// <summary>
    /// Has no fields, and every member is static and works only through its arguments. All state
    /// lives in the view models and collections the caller passes in, so two calls affect each
    /// other only through the objects they share.
    /// </summary>
    public static class ViewModelHelper
    {
        /// <summary>
        /// Copies field by field into the existing instance, so views bound to inMemoryUser see the
        /// changes. Password, ShowTerms, PointsUpdatedDate and HasNotificationsEnabled are not copied.
        /// </summary>
        internal static void CloneUser(UserViewModel inMemoryUser, UserViewModel userSaved)
        {
            // Id is copied together with the profile fields, so after the call inMemoryUser refers
            // to the saved user's account.
            inMemoryUser.Id = userSaved.Id;
            inMemoryUser.Name = userSaved.Name;
            inMemoryUser.LastName = userSaved.LastName;
            inMemoryUser.MobileNumber = userSaved.MobileNumber;
            inMemoryUser.Email = userSaved.Email;
            inMemoryUser.DocumentNumber = userSaved.DocumentNumber;
            inMemoryUser.DocumentType = userSaved.DocumentType;
            inMemoryUser.PointsAvailable = userSaved.PointsAvailable;
            inMemoryUser.PointsExpirationDate = userSaved.PointsExpirationDate;
            inMemoryUser.PointsToExpire = userSaved.PointsToExpire;
            inMemoryUser.ClientType = userSaved.ClientType;
            inMemoryUser.IdCity = userSaved.IdCity;
            // CurrentLocation is assigned, not copied, so both users hold the same
            // LocationViewModel object from here on.
            inMemoryUser.CurrentLocation = userSaved.CurrentLocation;
            inMemoryUser.UserTemp = userSaved.UserTemp;
        }

        /// <summary>
        /// Appends without clearing, so the caller must clear the collection first to avoid
        /// duplicates. favorites must not be null.
        /// </summary>
        internal static void SetFavorites(List<FavoritePromotion> favorites, ObservableCollection<ContentViewModel> collection)
        {
            // An empty list passes through untouched, so the collection keeps whatever it already
            // held.
            if (favorites.Count > 0)
            {
                foreach (FavoritePromotion promo in favorites)
                {
                    collection.Add(new ContentViewModel
                    {
                        Id = promo.PromotionId,
                        Image = promo.Image,
                        IsFeatured = promo.IsFeatured,
                        EndingDateTime = promo.EndDate,
                        Type = (Enumerations.ContentType) (promo.Type)
                    });
                }
            }
        }

        /// <summary>
        /// Fills the profile from the backend User. Points, CurrentLocation and PointsUpdatedDate
        /// are not touched, so they keep their earlier values. FirstName becomes Name here, and
        /// GetUser maps it back the same way.
        /// </summary>
        internal static void SetUser(UserViewModel userViewModel, User user)
        {
            userViewModel.DocumentNumber = user.DocumentNumber;
            userViewModel.Email = user.Email;
            userViewModel.Id = user.Id;
            userViewModel.MobileNumber = user.MobileNumber;
            userViewModel.LastName = user.LastName; 
            userViewModel.Name = user.FirstName;
            userViewModel.ShowTerms = user.ShowTerms;
            // The int is cast without a range check. A number with no matching DocumentType member
            // is stored as that raw value, and GetUser casts it back unchanged.
            userViewModel.DocumentType = (Enumerations.DocumentType)user.DocumentType;
            userViewModel.HasNotificationsEnabled = user.FlagNotifications;
            // A missing city is stored as 0, which GetUser maps back to null.
            userViewModel.IdCity = user.IdCity ?? 0;
            userViewModel.UserTemp = user.UserTemp;
            // When there is no segment, a placeholder client type with Id -1 and empty texts is
            // used, so bindings never see null.
            userViewModel.ClientType = user.Segment != null ? new ClientTypeViewModel()
            {
                Id = user.Segment.Id,
                Name = user.Segment.Name,
                Range = user.Segment.Range, 
                Description = user.Segment.Description
            } : new ClientTypeViewModel()
            {
                Id = -1,
                Name = string.Empty,
                Range = string.Empty,
                Description = string.Empty
            };
        }

        /// <summary>
        /// Refreshes only the notification flag, the city, the current location and the client type
        /// from the start-up parameters. The other profile fields are left alone. cities should
        /// already be filled, for example by SetCities, or the lookup below finds nothing.
        /// </summary>
        internal static void SetUser(UserViewModel userViewModel, InitialParametersResponse response, ObservableCollection<LocationViewModel> cities)
        {
            userViewModel.HasNotificationsEnabled = response.FlagNotifications;
            // IdCity takes the response value as it is, even 0 or a negative number, while
            // CurrentLocation reacts only to positive ids. For example, Idcity 0 sets IdCity to 0
            // and keeps the old location.
            userViewModel.IdCity = response.Idcity;
            // The current location is replaced only for a positive city id. If the id is not in
            // cities, FirstOrDefault sets it to null.
            userViewModel.CurrentLocation = response.Idcity > 0
                ? cities.Where(x => x.Id == response.Idcity).FirstOrDefault()
                : userViewModel.CurrentLocation;
            // Uses the same segment-to-client-type mapping and the same Id -1 placeholder as the
            // other SetUser overload, so both paths leave ClientType non-null.
            userViewModel.ClientType = response.Segment != null ? new ClientTypeViewModel()
            {
                Id = response.Segment.Id,
                Name = response.Segment.Name,
                Range = response.Segment.Range, 
                Description = response.Segment.Description
            } : new ClientTypeViewModel()
            {
                Id = -1,
                Name = string.Empty,
                Range = string.Empty,
                Description = string.Empty
            };
        }

        /// <summary>
        /// categories must not be null, since the foreach would throw after the collection has
        /// already been cleared.
        /// </summary>
        internal static void SetNotificationsCategories(ObservableCollection<NotificationCategoryViewModel> collection, List<NotificationCategory> categories)
        {
            collection.Clear();
            foreach (var category in categories)
            {
                collection.Add(new NotificationCategoryViewModel
                {
                    Id = category.IdCategory,
                    Name = category.Name
                });
            }
        }

        /// <summary>
        /// Reuses the generic content item for client segments: Name goes to Title, Range to
        /// Subtitle and Description to Content. A null list leaves the collection empty, because it
        /// has already been cleared.
        /// </summary>
        internal static void SetLocalContent(ObservableCollection<ContentViewModel> collection, List<Segment> segments)
        {
            collection.Clear();
            if (segments != null)
            {
                foreach (var segment in segments)
                {
                    collection.Add(new ContentViewModel {
                        Id = segment.Id.ToString(),
                        Title = segment.Name, 
                        Subtitle = segment.Range, 
                        Content = segment.Description
                    });
                }
            }
        }

        /// <summary>
        /// A null list leaves the collection empty, because Clear runs before the null check.
        /// </summary>
        internal static void SetNotifications(ObservableCollection<ContentViewModel> collection, List<Notification> notifications)
        {
            collection.Clear();
            if (notifications != null)
            {
                foreach (var notification in notifications)
                {
                    // A missing IdContentType falls back to the ContentType value numbered 0.
                    var item = new ContentViewModel
                    {
                        Content = notification.Text, 
                        Type = (Enumerations.ContentType)(notification.IdContentType??0),
                        StartingDateTime = notification.DateSend, 
                        EndingDateTime = notification.DateExpire, 
                        IdMark = notification.IdMark,
                        NotificationDetailsAvailable = notification.IdContent.HasValue
                    };
                    // Id stays unset when there is no linked content, which matches
                    // NotificationDetailsAvailable being false.
                    if (notification.IdContent.HasValue)
                    {
                        item.Id = notification.IdContent.Value.ToString();
                    }
                    collection.Add(item);
                }
            }
        }

        /// <summary>
        /// Every field is copied one to one, and GetCity maps the same four fields back.
        /// </summary>
        internal static void SetCities(ObservableCollection<LocationViewModel> collection, List<City> cities)
        {
            collection.Clear();
            foreach (var city in cities)
            {
                collection.Add(new LocationViewModel
                {
                    Id = city.Id,
                    Name = city.Name, 
                    Latitude = city.Latitude, 
                    Longitude = city.Longitude
                });
            }
        }

        /// <summary>
        /// When sweepstakes is null, the collection is left untouched rather than cleared.
        /// </summary>
        internal static void SetSweepstakes(ObservableCollection<ContentViewModel> collection, List<Sweepstake> sweepstakes, int points)
        {
            // When the list is present, it replaces the whole collection.
            if (sweepstakes != null)
            {
                collection.Clear();
                foreach (var sweepstake in sweepstakes)
                {
                    // points is compared against each sweepstake's PointsValue. For example, 50
                    // points against a value of 50 gives true, 49 gives false, and 0 points gives
                    // false even against a value of 0.
                    collection.Add(new ContentViewModel
                    {
                        Id = sweepstake.Id, 
                        IsFeatured = sweepstake.IsFeatured, 
                        Title = sweepstake.Title, 
                        Content = sweepstake.Description, 
                        Image = sweepstake.Image, 
                        PointsByUnit = sweepstake.PointsValue,
                        Type = Enumerations.ContentType.Raffle, 
                        AvailableWithPoints = points != 0 && points >= sweepstake.PointsValue
                    });
                }
            }
        }

        /// <summary>
        /// Uses EncryptedPassword, not Password, so the encrypted form must already be set on the
        /// user before this is called.
        /// </summary>
        internal static UserCredentials GetUserCredentials(UserViewModel user)
        {
            return new UserCredentials {
                Email = user.Email, 
                Password = user.EncryptedPassword
            };
        }

        /// <summary>
        /// redemptionTexts must hold every key used below for both types, or the indexer throws
        /// KeyNotFoundException. Concept types other than Alliance and Raffle keep their text
        /// fields unset.
        /// </summary>
        internal static void SetRedemptions(ObservableCollection<RedemptionViewModel> collection, List<Redemption> redemptions, Dictionary<string, string> redemptionTexts)
        {
            // redemptions must not be null. The collection is cleared before the loop runs.
            collection.Clear();
            foreach (var redemption in redemptions)
            {
                var redemptionItem = new RedemptionViewModel
                {
                    Id = redemption.Id, 
                    Description = redemption.Description, 
                    Title = string.IsNullOrEmpty(redemption.NameAllied) ? redemption.NameConcept : string.Format("{0}: {1}", redemption.NameAllied, redemption.NameConcept), 
                    TotalPoints = redemption.TotalPoints, 
                    ExpirationDate = redemption.DateExpire, 
                    RedemptionDate = redemption.DateRedemption,
                    IdConcept = redemption.IdConcept,
                    Type = redemption.ConceptType,
                    Quantity = redemption.Quantity,
                    ToExpire = redemption.ToExpire 
                };
                // These key sets match the ones in SetRedemption, so a key renamed in the text
                // dictionary has to change in both places.
                switch (redemption.ConceptType)
                {
                        case Enumerations.ContentType.Alliance:
                            redemptionItem.PageName = redemptionTexts["AllianceRedemptionDetailTitle"];
                            redemptionItem.ParticipationsTitle = redemptionTexts["ParticipationAllianceTitle"];
                            redemptionItem.ExpirationDateText = redemptionTexts["AllianceDueDateTitle"];
                            redemptionItem.RedemptionQuantityText = redemptionTexts["AllianceRedemptionQuantityText"];
                            redemptionItem.DetailsButtonText = redemptionTexts["AllianceDetailsButtonText"];
                            break;
                        case Enumerations.ContentType.Raffle:
                            redemptionItem.PageName = redemptionTexts["SweepstakeRedemptionDetailTitle"];
                            redemptionItem.ParticipationsTitle = redemptionTexts["ParticipationRaffleTitle"];
                            redemptionItem.ExpirationDateText = redemptionTexts["RaffleDueDateTitle"];
                            redemptionItem.RedemptionQuantityText = redemptionTexts["SweepstakesRedemptionQuantityText"];
                            redemptionItem.DetailsButtonText = redemptionTexts["ParticipationViewDetailsText"];
                            break;
                }
                collection.Add(redemptionItem);
            }
        }

        /// <summary>
        /// redemptionTexts is optional here. When it is null, the page texts are left as they were,
        /// while Participations is always replaced.
        /// </summary>
        internal static void SetRedemption(RedemptionViewModel redemptionViewModel, Redemption redemption, Dictionary<string, string> redemptionTexts = null)
        {
            // Updates an existing view model in place for the detail page, and fills more fields
            // than the list mapping does: Image, BarcodeType, AdditionalInformation and Terms.
            redemptionViewModel.Id = redemption.Id;
            redemptionViewModel.Title = string.IsNullOrEmpty(redemption.NameAllied) ? redemption.NameConcept : string.Format("{0}: {1}", redemption.NameAllied, redemption.NameConcept);
            redemptionViewModel.Image = redemption.Image;
            redemptionViewModel.BarcodeType = redemption.BarcodeType;
            redemptionViewModel.AdditionalInformation = redemption.AdditionalInformation;
            // Participations is rebuilt on every call, so codes from an earlier redemption never
            // carry over.
            redemptionViewModel.Participations = new ObservableCollection<ParticipationViewModel>();
            redemptionViewModel.Type = redemption.ConceptType;
            redemptionViewModel.TotalPoints = redemption.TotalPoints;
            redemptionViewModel.ExpirationDate = redemption.DateExpire;
            redemptionViewModel.RedemptionDate = redemption.DateRedemption;
            redemptionViewModel.Quantity = redemption.Quantity;
            redemptionViewModel.Terms = redemption.Terms;
            // Participations stays empty for concept types other than Alliance and Raffle, and a
            // null Codes or Numbers list also leaves it empty.
            switch (redemption.ConceptType)
            {
                case Enumerations.ContentType.Alliance:
                    if (redemption.Codes != null)
                    {
                        foreach (var code in redemption.Codes)
                        {
                            // When AdditionalInformation is true, Value is shown as "field name:
                            // value". For example, field name "Card" and value "123" give "Card:
                            // 123". Otherwise Value is null.
                            redemptionViewModel.Participations.Add(new ParticipationViewModel
                            {
                                Code = code.Code,
                                Value = redemption.AdditionalInformation
                                ? string.Format("{0}: {1}", redemption.AdditionalInformationFieldName, code.Value)
                                : null
                            });
                        }
                    }
                    if (redemptionTexts != null)
                    {
                        redemptionViewModel.PageName = redemptionTexts["AllianceRedemptionDetailTitle"];
                        redemptionViewModel.ParticipationsTitle = redemptionTexts["ParticipationAllianceTitle"];
                        redemptionViewModel.ExpirationDateText = redemptionTexts["AllianceDueDateTitle"];
                        redemptionViewModel.RedemptionQuantityText = redemptionTexts["AllianceRedemptionQuantityText"];
                        redemptionViewModel.DetailsButtonText = redemptionTexts["AllianceDetailsButtonText"];
                    }
                    break;
                case Enumerations.ContentType.Raffle:
                    if (redemption.Numbers != null)
                    {
                        foreach (var number in redemption.Numbers)
                        {
                            // Raffle numbers become participation codes through ToString. Value is
                            // not set for them.
                            redemptionViewModel.Participations.Add(new ParticipationViewModel()
                            {
                                Code = number.ToString()
                            });
                        }
                    }
                    if (redemptionTexts != null)
                    {
                        redemptionViewModel.PageName = redemptionTexts["SweepstakeRedemptionDetailTitle"];
                        redemptionViewModel.ParticipationsTitle = redemptionTexts["ParticipationRaffleTitle"];
                        redemptionViewModel.ExpirationDateText = redemptionTexts["RaffleDueDateTitle"];
                        redemptionViewModel.RedemptionQuantityText = redemptionTexts["SweepstakesRedemptionQuantityText"];
                        redemptionViewModel.DetailsButtonText = redemptionTexts["ParticipationViewDetailsText"];
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds a new City model from the selected location, with Id, coordinates and name
        /// copied. Other LocationViewModel fields, such as Distance, are not carried over.
        /// </summary>
        internal static City GetCity(LocationViewModel selectedCity)
        {
            return new City() {
                Id = selectedCity.Id, 
                Latitude = selectedCity.Latitude, 
                Longitude = selectedCity.Longitude,
                Name = selectedCity.Name
            };
        }

        /// <summary>
        /// RedemptionNumbers and SelectedRedemption must not be null. Each entry's Number goes into
        /// AdditionalInformation. SelectedQuantity passes through Convert.ToInt32, so a value that
        /// cannot be converted throws here, before any request is built.
        /// </summary>
        internal static AllianceRedemption GetAllianceRedemption(RedemptionPageViewModel redemption)
        {
            return new AllianceRedemption {
                AdditionalInformation = redemption
                    .RedemptionNumbers
                    .Select(r => r.Number)
                    .ToArray(), 
                IdAlliance = redemption.SelectedRedemption.Id, 
                PasswordRedemption = redemption.EncryptedPasscode, 
                Quantity = Convert.ToInt32(redemption.SelectedQuantity)
            };
        }

        /// <summary>
        /// Reads the same page fields as GetAllianceRedemption. The entered numbers go into Numbers
        /// instead of AdditionalInformation, and the selected item's Id becomes IdRaffle.
        /// </summary>
        internal static SweepstakesRedemption GetSweepstakesRedemption(RedemptionPageViewModel redemption)
        {
            return new SweepstakesRedemption
            {
                Numbers = redemption.RedemptionNumbers
                    .Select(r => r.Number)
                    .ToArray(), 
                IdRaffle = redemption.SelectedRedemption.Id, 
                PasswordRedemption = redemption.EncryptedPasscode, 
                Quantity = Convert.ToInt32(redemption.SelectedQuantity)
            };
        }

        /// <summary>
        /// The title entry is always first and has no phone, serving as a header or placeholder
        /// row. Phones follow in order of city name.
        /// </summary>
        internal static void SetDeliveryPhones(ObservableCollection<DeliveryPhoneViewModel> collection, List<DeliveryPhone> deliveryPhones, string title)
        {
            // The collection is cleared and the header row is added before the phones, so the
            // header always sits at index 0, even when deliveryPhones is empty.
            collection.Clear();
            collection.Add(new DeliveryPhoneViewModel
            {
                City = title
            });
            // OrderBy is a stable sort, so phones that share a city keep their input order.
            // deliveryPhones must not be null.
            foreach (var phone in deliveryPhones.OrderBy(p => p.City))
            {
                collection.Add(new DeliveryPhoneViewModel
                {
                    City = phone.City, 
                    PhoneNumber = phone.PhoneNumber
                });
            }
        }

        /// <summary>
        /// Builds the model sent to the backend from the form fields. Name goes back to FirstName
        /// and DocumentType back to its int value, the reverse of SetUser.
        /// </summary>
        internal static User GetUser(UserViewModel user)
        {
            return new User {
                FirstName = user.Name, 
                LastName = user.LastName, 
                DocumentType = (int)user.DocumentType, 
                DocumentNumber = user.DocumentNumber, 
                MobileNumber = user.MobileNumber, 
                Email = user.Email, 
                Password = user.EncryptedPassword, 
                AcceptTerms = user.AcceptTerms, 
                IdCity = user.IdCity > 0 ? user.IdCity : (int?)null
            };
        }
        /// <summary>
        /// store.Services and store.Type must not be null. Description repeats Address on purpose
        /// for the map pin text.
        /// </summary>
        internal static void SetStores(List<StoreViewModel> list, List<Store> stores)
        {
            // The list is cleared first. stores must not be null.
            list.Clear();
            foreach (var store in stores)
            {
                // Every store gets the same fixed pin icon.
                list.Add(new StoreViewModel {
                    Id = store.Id, 
                    Address = store.Address, 
                    AlwaysOpen = store.AlwaysOpen, 
                    CityId = store.City, 
                    Description = store.Address, 
                    Icon = "pin_almacenes.png", 
                    Latitude = store.Latitude, 
                    Longitude = store.Longitude, 
                    Name = store.Name, 
                    Phone = store.Phone, 
                    Schedules = store.Schedules, 
                    Services = String.Join("\r\n\r\n", store.Services.Select(x => x.Service)), 
                    Type = store.Type.Name
                });
            }
        }

        /// <summary>
        /// Fills the alliance detail view in place with more fields than SetAlliances gives list
        /// items: codes flag, extra field settings, links and Reedemable. HasRedemptionCodes comes
        /// from AdditionalInformation, whereas SetSweepstake derives it from RaffleType.
        /// </summary>
        internal static void SetAlliance(ContentViewModel contentViewModel, Alliance alliance, int points)
        {
            contentViewModel.HasRedemptionCodes = alliance.AdditionalInformation;
            contentViewModel.AdditionalInformationDataType = alliance.AdditionalInformationDataType;
            contentViewModel.AdditionalInformationFieldLength = alliance.AdditionalInformationFieldLength;
            contentViewModel.AdditionalInformationFieldName = alliance.AdditionalInformationFieldName;
            contentViewModel.Id = alliance.Id;
            contentViewModel.PointsByUnit = alliance.PointsValue;
            contentViewModel.Content = alliance.Description;
            contentViewModel.Image = alliance.Image;
            contentViewModel.Title = alliance.Title;
            contentViewModel.Subtitle = alliance.Subtitle;
            contentViewModel.Type = Enumerations.ContentType.Alliance;
            contentViewModel.TermsConditions = alliance.TermsConditions;
            contentViewModel.SocialNetworksLink = alliance.SocialNetworksLink;
            contentViewModel.SocialNetworksMessage = alliance.SocialNetworksMessage;
            contentViewModel.ExternalLink = alliance.Link;
            contentViewModel.IsFeatured = alliance.IsFeatured;
            contentViewModel.Reedemable = alliance.Reedemable;
            // Same availability rule as the lists: zero points always means false.
            contentViewModel.AvailableWithPoints = points != 0 && points >= alliance.PointsValue;
        }

        /// <summary>
        /// Fills the sweepstake detail view in place. Unlike the list mapping in SetSweepstakes, it
        /// also sets links, terms, subtitle and the codes flag.
        /// </summary>
        internal static void SetSweepstake(ContentViewModel contentViewModel, Sweepstake sweepstake, int points)
        {
            contentViewModel.Content = sweepstake.Description;
            contentViewModel.ExternalLink = sweepstake.Link;
            // Redemption codes are shown only for RaffleType 1.
            contentViewModel.HasRedemptionCodes = sweepstake.RaffleType == 1;
            contentViewModel.Id = sweepstake.Id;
            contentViewModel.Image = sweepstake.Image;
            contentViewModel.IsFeatured = sweepstake.IsFeatured;
            contentViewModel.PointsByUnit = sweepstake.PointsValue;
            // Sweepstakes are always marked redeemable here. Alliances take the flag from the
            // backend instead.
            contentViewModel.Reedemable = true;
            contentViewModel.SocialNetworksLink = sweepstake.SocialNetworksLink;
            contentViewModel.SocialNetworksMessage = sweepstake.SocialNetworksMessage;
            contentViewModel.Subtitle = sweepstake.Subtitle;
            contentViewModel.TermsConditions = sweepstake.TermsConditions;
            contentViewModel.Title = sweepstake.Title;
            contentViewModel.Type = Enumerations.ContentType.Raffle;
            contentViewModel.AvailableWithPoints = points != 0 && points >= sweepstake.PointsValue;
        }

        /// <summary>
        /// Clears the collection first, so the result holds only these coupons.
        /// </summary>
        internal static void SetCoupons(ObservableCollection<ContentViewModel> collection, List<Coupon> coupons)
        {
            collection.Clear();
            // The counter is declared once outside the loop and reset for each coupon below.
            int counter = 0;
            foreach (var coupon in coupons)
            {
                var item = new ContentViewModel
                {
                    Title = coupon.Shop,
                    Content = coupon.Name,
                    Discount = coupon.Value.ToString(),
                    Code = coupon.Code,
                    StartingDateTime = coupon.StartDateEmission,
                    EndingDateTime = coupon.EndDateRedemption,
                    Type = Enumerations.ContentType.PersonalCoupon,
                    ToExpire = coupon.ToExpire,
                    CouponType = (Enumerations.CouponType)coupon.CouponType,
                    FrontImage = coupon.FrontImage, 
                    BackImage = coupon.BackImage,
                    ShortCode = coupon.ShortCode, 
                    TermsConditions = coupon.Terms,
                    ImageHeight = !string.IsNullOrEmpty(coupon.ImageSize) ? coupon.ImageSize.Equals("S") ? 260
                    : coupon.ImageSize.Equals("M") ? 120
                    : 260 : 260
                };

                // Groups the code into blocks of four characters for display. For example,
                // "ABCDEFGHIJ" becomes "ABCD EFGH IJ". A code whose length is a multiple of 4
                // keeps a trailing space. The counter is reset for each coupon.
                counter = 0;
                StringBuilder formattedCode = new StringBuilder();
                // coupon.Code must not be null, or the foreach throws.
                foreach (char c in coupon.Code)
                {
                    formattedCode.Append(c);
                    // The counter is increased before the modulo test, so the first space comes
                    // after the fourth character. For example, "ABCDE" gives "ABCD E".
                    if (++counter % 4 == 0)
                    {
                        formattedCode.Append(' ');
                    }
                }
                // This overwrites the unformatted Code set in the initializer above.
                item.Code = formattedCode.ToString();
                collection.Add(item);
            }
        }

        /// <summary>
        /// List items get only a subset of the alliance fields. Links, codes settings and
        /// Reedemable are filled only by SetAlliance for the detail view. alliances must not be
        /// null.
        /// </summary>
        internal static void SetAlliances(ObservableCollection<ContentViewModel> collection, List<Alliance> alliances, int points)
        {
            collection.Clear();
            foreach (var alliance in alliances)
            {
                collection.Add(new ContentViewModel
                {
                    Id = alliance.Id,
                    IsFeatured = alliance.IsFeatured,
                    Subtitle = alliance.Subtitle,
                    PointsByUnit = alliance.PointsValue,
                    Content = alliance.Description,
                    Image = alliance.Image,
                    Title = alliance.Title,
                    Type = Enumerations.ContentType.Alliance,
                    TermsConditions = alliance.TermsConditions,
                    AvailableWithPoints = points != 0 && points >= alliance.PointsValue,
                });
            }
        }

        /// <summary>
        /// menuOptions must not be null. Icon and the store links are turned into empty strings
        /// when missing, but Title, Subtitle and PageName are copied as they are.
        /// </summary>
        internal static void SetMenuOptions(ObservableCollection<MenuItemViewModel> collection, List<Models.MenuItem> menuOptions, UserViewModel user, string externalLink = null)
        {
            collection.Clear();
            foreach (var menu in menuOptions)
            {
                var item = new MenuItemViewModel
                {
                    User = user,
                    Icon = string.IsNullOrEmpty(menu.Icon) ? string.Empty : menu.Icon,
                    Title = menu.Title,
                    Subtitle = menu.Subtitle, 
                    PageName = menu.PageName,
                    HasCheck = menu.HasCheck,
                    StoreLinkIOS = string.IsNullOrEmpty(menu.StoreLinkIOS) ? string.Empty : menu.StoreLinkIOS,
                    StoreLinkAndroid = string.IsNullOrEmpty(menu.StoreLinkAndroid) ? string.Empty : menu.StoreLinkAndroid
                };
                // Only the PointsPassword entry can have its link overridden by the caller. An
                // empty override falls back to the link from the menu.
                if (menu.PageName == "PointsPassword")
                {
                    // In this branch the menu link is not turned into an empty string, so a null
                    // ExternalLink in the menu stays null when no override is given.
                    item.ExternalLink = string.IsNullOrEmpty(externalLink) ? menu.ExternalLink : externalLink;
                }
                else
                {
                    item.ExternalLink = string.IsNullOrEmpty(menu.ExternalLink) ? string.Empty : menu.ExternalLink;
                }
                // Submenus go only one level deep. Deeper SubMenu entries of a sub item are not
                // mapped.
                if (menu.SubMenu != null)
                {
                    item.SubMenu = new ObservableCollection<MenuItemViewModel>();
                    foreach (var subItem in menu.SubMenu)
                    {
                        // A sub item never reads externalLink, even one whose PageName is
                        // PointsPassword.
                        item.SubMenu.Add(new MenuItemViewModel
                        {
                            User = user,
                            Icon = string.IsNullOrEmpty(subItem.Icon) ? string.Empty : subItem.Icon,
                            Title = subItem.Title,
                            Subtitle = subItem.Subtitle, 
                            PageName = subItem.PageName, 
                            HasCheck = subItem.HasCheck,
                            ExternalLink = string.IsNullOrEmpty(subItem.ExternalLink) ? string.Empty : subItem.ExternalLink,
                            StoreLinkIOS = string.IsNullOrEmpty(subItem.StoreLinkIOS) ? string.Empty : subItem.StoreLinkIOS,
                            StoreLinkAndroid = string.IsNullOrEmpty(subItem.StoreLinkAndroid) ? string.Empty : subItem.StoreLinkAndroid
                        });
                    }
                }
                collection.Add(item);
            }
        }

        /// <summary>
        /// Reverses SetFavorites' mapping for storing a favorite. ReminderId is stored here, but
        /// SetFavorites does not read it back into the view model.
        /// </summary>
        internal static FavoritePromotion GetFavoritePromotion(ContentViewModel selectedPromotion)
        {
            return new FavoritePromotion
            {
                Image = selectedPromotion.Image,
                PromotionId = selectedPromotion.Id,
                IsFeatured = selectedPromotion.IsFeatured,
                ReminderId = selectedPromotion.ReminderId,
                EndDate = selectedPromotion.EndingDateTime,
                Type = (int)(selectedPromotion.Type)
            };  
        }

        /// <summary>
        /// Only iOS gets a leading placeholder entry with type None, which acts as the picker
        /// prompt.
        /// </summary>
        internal static void SetDocumentTypes(ObservableCollection<DocumentTypeViewModel> documentTypes, List<Document> documents, string title, bool isIOS)
        {
            // The collection is cleared first. A null documents list leaves only the iOS
            // placeholder, or nothing at all on other platforms.
            documentTypes.Clear();
            if (isIOS)
            {
                documentTypes.Add(new DocumentTypeViewModel
                {
                    Name = title,
                    Type = Enumerations.DocumentType.None
                });
            }
            if (documents != null)
            {
                foreach (Document document in documents)
                {
                    documentTypes.Add(new DocumentTypeViewModel
                    {
                        Name = document.Name,
                        Type = document.Type
                    });
                }
            }
        }

        /// <summary>
        /// Resets the fields a signed-in user filled. ClientType, UserTemp and notification
        /// settings are left as they were.
        /// </summary>
        internal static void Clear(UserViewModel user)
        {
            // EncryptedPassword, DocumentType, ShowTerms and PointsUpdatedDate also keep their
            // values, since only the fields below are reset.
            user.AcceptTerms = false;
            user.DocumentNumber = string.Empty;
            user.Email = string.Empty; 
            user.Id = string.Empty; 
            user.LastName = string.Empty;
            user.Name = string.Empty;
            user.PasswordConfirmation = string.Empty;
            user.Password = string.Empty;
            user.PointsAvailable = 0;
            // DateTime.MinValue marks "no expiration date" after sign-out.
            user.PointsExpirationDate = DateTime.MinValue;
            user.PointsToExpire = 0;
            user.IdCity = 0;
            // A fresh empty location is used instead of null, so code reading CurrentLocation's
            // properties after sign-out gets an object to read.
            user.CurrentLocation = new LocationViewModel();
        }

        /// <summary>
        /// promotions must not be null. The content type comes from the promotion itself here,
        /// while SetPromotion always uses GeneralPromotion for the detail view.
        /// </summary>
        internal static void SetPromotions(ObservableCollection<ContentViewModel> collection, List<Promotion> promotions)
        {
            collection.Clear();
            foreach (var promotion in promotions)
            {
                collection.Add(new ContentViewModel
                {
                    Content = promotion.Content, 
                    ExternalLink = promotion.ExternalLink, 
                    Id = promotion.Id, 
                    Image = promotion.Image, 
                    SocialNetworksLink = promotion.SocialNetworksLink, 
                    SocialNetworksMessage = promotion.SocialNetworksMessage, 
                    EndingDateTime = promotion.EndDate, 
                    Subtitle = promotion.Subtitle, 
                    Title = promotion.Title, 
                    Type = (Enumerations.ContentType)promotion.contentType, 
                    IsFeatured = promotion.IsFeatured,
                    StartingDateTime = promotion.startDate
                });
            }
        }

        /// <summary>
        /// Also appends without clearing.
        /// </summary>
        internal static void SetPersonalPromotions(ObservableCollection<ContentViewModel> collection, List<SegmentedEvent> segmentedEvents)
        {
            // segmentedEvents must not be null. Every item is typed PersonalPromotion, whatever
            // the source event holds.
            foreach (var segmentedEvent in segmentedEvents)
            {
                collection.Add(new ContentViewModel
                {
                    Content = segmentedEvent.Content,
                    ExternalLink = segmentedEvent.ExternalLink,
                    Id = segmentedEvent.Id,
                    Image = segmentedEvent.Image,
                    SocialNetworksLink = segmentedEvent.SocialNetworksLink,
                    SocialNetworksMessage = segmentedEvent.SocialNetworksMessage,
                    Subtitle = segmentedEvent.Subtitle,
                    Title = segmentedEvent.Title,
                    Type = Enumerations.ContentType.PersonalPromotion,
                    IsFeatured = segmentedEvent.IsFeatured,
                    EndingDateTime = segmentedEvent.EndDate,
                    StartingDateTime = segmentedEvent.EndDate
                });
            }
        }

        /// <summary>
        /// Fills a personal promotion detail in place. StartingDateTime is not assigned, so it
        /// keeps whatever the view model already held.
        /// </summary>
        internal static void SetPersonalPromotionDetail(ContentViewModel contentViewModel, SegmentedEvent segmentedEvent)
        {
            contentViewModel.Content = segmentedEvent.Content;
            contentViewModel.TermsConditions = segmentedEvent.TermsConditions;
            contentViewModel.Id = segmentedEvent.Id;
            contentViewModel.Image = segmentedEvent.Image;
            contentViewModel.SocialNetworksLink = segmentedEvent.SocialNetworksLink;
            contentViewModel.SocialNetworksMessage = segmentedEvent.SocialNetworksMessage;
            contentViewModel.ExternalLink = segmentedEvent.ExternalLink;
            contentViewModel.Subtitle = segmentedEvent.Subtitle;
            contentViewModel.Title = segmentedEvent.Title;
            contentViewModel.Type = Enumerations.ContentType.PersonalPromotion;
            contentViewModel.TermsConditions = segmentedEvent.TermsConditions;
            contentViewModel.EndingDateTime = segmentedEvent.EndDate;
            contentViewModel.IsFeatured = segmentedEvent.IsFeatured;
        }

        /// <summary>
        /// Type is always GeneralPromotion here, even for a promotion that SetPromotions listed
        /// under another content type from promotion.contentType.
        /// </summary>
        internal static void SetPromotion(ContentViewModel contentViewModel, Promotion promotion)
        {
            contentViewModel.Content = promotion.Content;
            contentViewModel.TermsConditions = promotion.TermsConditions;
            contentViewModel.Id = promotion.Id;
            contentViewModel.Image = promotion.Image;
            contentViewModel.SocialNetworksLink = promotion.SocialNetworksLink;
            contentViewModel.SocialNetworksMessage = promotion.SocialNetworksMessage;
            contentViewModel.ExternalLink = promotion.ExternalLink;
            contentViewModel.Subtitle = promotion.Subtitle;
            contentViewModel.Title = promotion.Title;
            contentViewModel.Type = Enumerations.ContentType.GeneralPromotion;
            contentViewModel.TermsConditions = promotion.TermsConditions;
            contentViewModel.StartingDateTime = promotion.startDate;
            contentViewModel.EndingDateTime = promotion.EndDate;
            contentViewModel.IsFeatured = promotion.IsFeatured;
        }

        internal static void SetUserPoints(UserViewModel user, ClientPointResponse clientPoint)
        {
            // A missing PointsToExpire becomes 0. PointsAvailable and PointsExpirationDate are
            // copied as they are.
            user.PointsToExpire = clientPoint.PointsToExpire ?? 0;
            user.PointsAvailable = clientPoint.PointsAvailable;
            user.PointsExpirationDate = clientPoint.PointsExpirationDate;
            // Records the time of this refresh on the device clock, in local time.
            user.PointsUpdatedDate = DateTime.Now;
        }

        /// <summary>
        /// transactions must not be null. A missing ExtraPoints becomes 0, and the shop name is
        /// shown as the Detail.
        /// </summary>
        internal static void SetMovements(ObservableCollection<TransactionViewModel> collection, List<Transaction> transactions)
        {
            collection.Clear();
            foreach (var transaction in transactions)
            {
                collection.Add(new TransactionViewModel
                {
                    Date = transaction.Date, 
                    ExtraPoints = transaction.ExtraPoints ?? 0, 
                    Id = transaction.Id, 
                    Concept = transaction.Concept, 
                    Points = transaction.Points, 
                    Detail = transaction.Shop
                });
            }
        }


        /// <summary>
        /// collectibles must not be null. Index is carried over so the list keeps the backend's
        /// position field, and every item is typed CatalogContinuityCampaign.
        /// </summary>
        internal static void SetCollectibles(ObservableCollection<ContentViewModel> collection, List<Collectible> collectibles)
        {
            collection.Clear();
            foreach (var collectible in collectibles)
            {
                collection.Add(new ContentViewModel
                {
                    Content = collectible.Content,
                    Id = collectible.Id,
                    Image = collectible.Image,
                    Index = collectible.Index,
                    Subtitle = collectible.Subtitle,
                    TermsConditions = collectible.TermsConditions,
                    Title = collectible.Title,
                    IsFeatured = collectible.IsFeatured, 
                    Type = Enumerations.ContentType.CatalogContinuityCampaign
                });
            }
        }

        /// <summary>
        /// Fills the album view in place. NumberStickersCollected comes from the argument, not the
        /// model, and together with ImageStickers and StickersByPage it gives the values that
        /// GetListStickers takes.
        /// </summary>
        internal static void SetCollectibleCards(ContentViewModel collectibleViewModel, Collectible collectible, int numberStickersCollected)
        {
            collectibleViewModel.Id = collectible.Id;
            collectibleViewModel.Content = collectible.Content;
            collectibleViewModel.Image = collectible.Image;
            collectibleViewModel.Title = collectible.Title;
            collectibleViewModel.Subtitle = collectible.Subtitle;
            collectibleViewModel.NumberStickersCollected = numberStickersCollected;
            collectibleViewModel.TermsConditions = collectible.TermsConditions;
            collectibleViewModel.Type = Enumerations.ContentType.CatalogContinuityCampaign;
            collectibleViewModel.ImageStickers = collectible.ImageStickers;
            collectibleViewModel.StickersByPage = collectible.StickersByPage;
            collectibleViewModel.SocialNetworksLink = collectible.SocialNetworksLink;
            collectibleViewModel.SocialNetworksMessage = collectible.SocialNetworksMessage;
            collectibleViewModel.ExternalLink = collectible.ExternalLink;
        }

        /// <summary>
        /// Builds sticker pages for an album view. Each page holds exactly StickersByPage slots
        /// numbered from 1, and only the first NumberStickersCollected slots are shown.
        /// StickersByPage must be greater than zero, or the division gives infinity and
        /// Convert.ToInt32 throws.
        /// </summary>
        internal static ObservableCollection<StickersByPageViewModel> GetListStickers(int NumberStickersCollected, string Image, int StickersByPage)
        {
            ObservableCollection<StickersByPageViewModel> list = new ObservableCollection<StickersByPageViewModel>();
            StickersByPageViewModel page = null;
            // A null or empty image falls back to the bundled "sticker.png" for every slot.
            Image = string.IsNullOrEmpty(Image) ? "sticker.png" : Image;
            int counter = 0;
            // The page count is rounded up so a partial page still gets its own page. For example,
            // 7 collected at 5 per page gives ceil(1.4) = 2 pages. With zero collected, one empty
            // page is shown.
            int totalPages = NumberStickersCollected > 0 ? Convert.ToInt32(Math.Ceiling(NumberStickersCollected / (StickersByPage * 1.0))) : 1;
            // With NumberStickersCollected of 0 or below, the earlier step already gives 1, so
            // this line keeps the count at one or more for any other result of zero.
            totalPages = totalPages == 0 ? 1 : totalPages;
            // When the collection fills exactly one page, an extra empty page is added. For
            // example, 5 collected at 5 per page gives 2 pages. Other exact multiples, such as 10
            // at 5 per page, get no extra page.
            totalPages = NumberStickersCollected == StickersByPage ? totalPages + 1 : totalPages;

            // Each page is a new StickersByPageViewModel, and its Stickers collection is filled
            // directly, so it must already exist after construction.
            for (int p = 0; p < totalPages; p++)
            {
                page = new StickersByPageViewModel();
                // Every page gets the full number of slots, even past the collected count. For
                // example, 7 collected at 5 per page fills two pages: slots 1 to 7 visible and 8
                // to 10 hidden.
                for (int i = 0; i < StickersByPage; i++)
                {
                    // The counter runs across pages, so numbering continues: the second page of 5
                    // starts at 6.
                    counter++;
                    page.Stickers.Add(new StickerViewModel
                    {
                        Description = string.Format("{0}", counter),
                        Image = Image,
                        IsVisibleSticker = counter <= NumberStickersCollected
                    });
                }
                list.Add(page);
            }

            return list;
        }

        internal static void SetCollectiblesProductDetail(ContentViewModel collectibleViewModel, ProductCollectible product, int pointsAvailable, int numberOfStickers)
        {
            collectibleViewModel.Id = product.Id;
            collectibleViewModel.Content = product.Content;
            collectibleViewModel.Image = product.Image;
            collectibleViewModel.Title = product.Title;
            collectibleViewModel.Subtitle = product.Subtitle;
            collectibleViewModel.TermsConditions = product.TermsConditions;
            // The product's SocialNetworkText is copied into SocialNetworksMessage, the field the
            // other detail setters also fill.
            collectibleViewModel.SocialNetworksMessage = product.SocialNetworkText;
            collectibleViewModel.SocialNetworksLink = product.SocialNetworksLink;
            collectibleViewModel.ExternalLink = product.ExternalLink;
            collectibleViewModel.IsFeatured = product.IsFeatured;
            collectibleViewModel.StickersByUnit = product.StickersValue;
            collectibleViewModel.PointsByUnit = product.PointsValue;
            // Enjoy needs all three: some points, enough stickers, and enough points. With zero
            // points it is false even if the product costs nothing.
            collectibleViewModel.Enjoy = (pointsAvailable != 0 && numberOfStickers >= product.StickersValue && pointsAvailable >= product.PointsValue);
        }

        /// <summary>
        /// The argument order here is stickers, then points, which is the reverse of
        /// SetCollectiblesProductDetail. Both are int, so swapped arguments still compile. Example:
        /// 100 points and 3 stickers against a product needing 80 points and 2 stickers give Enjoy
        /// true. With 1 sticker it is false.
        /// </summary>
        internal static void SetCollectiblesDetail(ObservableCollection<ContentViewModel> collection, List<ProductCollectible> products, int numberOfStickers, int pointsAvailable)
        {
            collection.Clear();
            foreach (var product in products)
            {
                collection.Add(new ContentViewModel
                {
                    Content = product.Content,
                    Id = product.Id,
                    Image = product.Image,
                    Subtitle = product.Subtitle,
                    TermsConditions = product.TermsConditions,
                    Title = product.Title,
                    Type = Enumerations.ContentType.ProductCatalogContinuityCampaign,
                    Enjoy = (pointsAvailable != 0 && numberOfStickers >= product.StickersValue && pointsAvailable >= product.PointsValue),
                    IsFeatured = product.IsFeatured
                });
            }
        }

        /// <summary>
        /// Products must not be null. List items carry no Content, terms or links. Those come only
        /// from SetProductCatalog on the detail view.
        /// </summary>
        internal static void SetPointsCatalog(ObservableCollection<ContentViewModel> collection, List<Product> Products, int points)
        {
            collection.Clear();
            foreach (var product in Products)
            {
                collection.Add(new ContentViewModel
                {
                    Id = product.Id,
                    Image = product.Image,
                    Subtitle = product.Subtitle,
                    PointsByUnit = product.PointsValue,
                    Title = product.Title,
                    Type = Enumerations.ContentType.ProductCatalogPoints,
                    AvailableWithPoints = points != 0 && points >= product.PointsValue,
                    IsFeatured = product.IsFeatured
                });
            }
        }

        /// <summary>
        /// Fills the product detail in place, using the same availability rule as SetPointsCatalog
        /// so list and detail agree for the same balance.
        /// </summary>
        internal static void SetProductCatalog(ContentViewModel contentViewModel, Product product, int points)
        {
            contentViewModel.Id = product.Id;
            contentViewModel.Content = product.Content;
            contentViewModel.Image = product.Image;
            contentViewModel.Title = product.Title;
            contentViewModel.Subtitle = product.Subtitle;
            contentViewModel.PointsByUnit = product.PointsValue;
            contentViewModel.TermsConditions = product.TermsConditions;
            contentViewModel.SocialNetworksMessage = product.SocialNetworkText;
            contentViewModel.SocialNetworksLink = product.SocialNetworksLink;
            contentViewModel.ExternalLink = product.ExternalLink;
            contentViewModel.IsFeatured = product.IsFeatured;
            contentViewModel.AvailableWithPoints = points != 0 && points >= product.PointsValue;
        }

        internal static void CalculateStoresNearGeoPoint(double latitude, double longitude, int maxDistance, List<StoreViewModel> allStores, ObservableCollection<StoreViewModel> stores)
        {
            // Sorts by squared degree difference, a flat approximation that is cheap to compute;
            // the great-circle distance below decides inclusion, so the order is close to, but not
            // exactly, true distance order. Every store is still checked, because a store later in
            // this order can pass the distance test.
            var sortedStores = allStores.OrderBy(t => Math.Pow((longitude - t.Longitude), 2) + Math.Pow((latitude - t.Latitude), 2));
            // OrderBy is deferred, so the sort runs when the foreach below starts, after Clear.
            // allStores itself is never reordered.
            stores.Clear();
            foreach (var store in sortedStores)
            {
                // maxDistance is compared in kilometres, since the great-circle result is scaled
                // by an Earth radius of 6371. A store exactly at maxDistance is included.
                if (CaculateGreatCircle(longitude, latitude, store.Longitude, store.Latitude) <= maxDistance)
                {
                    // The same StoreViewModel objects from allStores are added, not copies, so a
                    // change to one shows in both lists.
                    stores.Add(store);
                }
            }
        }

        /// <summary>
        /// Returns a new copy of the nearest city rather than the element from the collection, so
        /// callers can change it without touching the shared list. Returns null when no city has a
        /// positive latitude.
        /// </summary>
        internal static LocationViewModel CalculateCityNearGeoPoint(double latitude, double longitude, ObservableCollection<LocationViewModel> collection)
        {
            // Only cities with latitude above zero are considered. Cities with zero or
            // southern-hemisphere coordinates never match.
            var result = collection.Where(x => x.Latitude > 0).ToList();
            foreach (LocationViewModel city in result)
            {
                // This writes Distance onto the LocationViewModel objects that the passed
                // collection also holds, because the new list copies references, not items.
                city.Distance = CaculateGreatCircle(longitude, latitude, city.Longitude, city.Latitude);
            }
            // OrderBy is stable, so among cities with equal distances the one earlier in the
            // collection is returned.
            var nearest = result.OrderBy(x => x.Distance).FirstOrDefault();
            if (nearest == null)
            {
                return null;
            }
            return new LocationViewModel
            {
                Id = nearest.Id,
                Address = nearest.Address,
                Distance = nearest.Distance,
                Latitude = nearest.Latitude,
                Longitude = nearest.Longitude,
                Name = nearest.Name
            };
        }

        /// <summary>
        /// Returns a distance in kilometres along the Earth's surface, built from the haversine
        /// form. Arguments are longitude first, then latitude, for each point, and callers pass
        /// them in that order.
        /// </summary>
        private static double CaculateGreatCircle(double long1, double lat1, double long2, double lat2)
        {
            // Mean Earth radius in kilometres; every distance this method returns is in the same
            // unit.
            int R = 6371;
            // The longitude difference is converted to radians once and used inside the second
            // sine term.
            double dLon = ToRadians(long1 - long2);
            // The sine is divided by 2 after being taken, not applied to half the angle. The
            // result therefore differs from the textbook haversine, and callers compare it against
            // thresholds as it stands.
            double a = Math.Sqrt(Math.Pow((Math.Sin(ToRadians((lat1 - lat2))) / 2), 2) + Math.Cos(ToRadians(lat1)) * Math.Cos(ToRadians(lat2)) * Math.Pow(Math.Sin(dLon) / 2, 2));
            // Atan2(a, sqrt(1 - a)) becomes NaN when a exceeds 1. A NaN distance fails every <=
            // test, and OrderBy places NaN first.
            return R * 2 * Math.Atan2(a, Math.Sqrt(1 - a));
        }

        /// <summary>
        /// Converts degrees to radians. For example, 180 gives π and 90 gives π/2.
        /// </summary>
        private static double ToRadians(double value)
        {
            return Math.PI * value / 180;
        }

        /// <summary>
        /// Products must not be null. Quantity is not copied, so recommended items keep the view
        /// model's default quantity.
        /// </summary>
        internal static void SetRecommendedProducts(ObservableCollection<ShoppingProductViewModel> collection, List<ShoppingProduct> Products)
        {
            collection.Clear();
            foreach (ShoppingProduct product in Products)
            {
                collection.Add(new ShoppingProductViewModel
                {
                    Id = product.Id,
                    Name = product.Name,
                    PLU = product.PLU,
                    Selected = product.Selected
                });
            }
        }

        /// <summary>
        /// shoppingList must not be null. Only Id and Name are mapped, and the products of each
        /// list are loaded separately through SetCustomProductLists.
        /// </summary>
        internal static void SetCustomShoppingLists(ObservableCollection<ShoppingListViewModel> collection, List<ShoppingList> shoppingList)
        {
            collection.Clear();
            foreach (var customShopping in shoppingList)
            {
                collection.Add(new ShoppingListViewModel
                {
                    Id = customShopping.Id,
                    Name = customShopping.Name
                });
            }
        }

        /// <summary>
        /// The shoppingList argument is ignored and replaced, so a new instance is always returned.
        /// </summary>
        internal static ShoppingList SetCustomShoppingList(ShoppingList shoppingList, ShoppingListViewModel shoppingListViewModel)
        {
            // Assigning to the parameter does not reach the caller's variable, so the caller has
            // to use the return value.
            shoppingList = new ShoppingList
            {
                Id = shoppingListViewModel.Id,
                Name = shoppingListViewModel.Name
            };
            return shoppingList;
        }

        /// <summary>
        /// Like SetCustomShoppingList, this ignores the incoming shoppingProduct and returns a new
        /// one, which links the product to the given list through ShoppingListId.
        /// </summary>
        internal static ShoppingProduct SetCustomProductList(ShoppingProduct shoppingProduct, ShoppingProductViewModel shoppingProductViewModel, ShoppingListViewModel shoppingListViewModel)
        {
            shoppingProduct = new ShoppingProduct
            {
                Id = shoppingProductViewModel.Id,
                PLU = shoppingProductViewModel.PLU,
                Name = shoppingProductViewModel.Name,
                Quantity = int.Parse(shoppingProductViewModel.Quantity),
                Selected = shoppingProductViewModel.Selected,
                ShoppingListId = shoppingListViewModel.Id
            };
            return shoppingProduct;
        }

        /// <summary>
        /// shoppingProductList must not be null. Quantity is turned back into text with ToString,
        /// the reverse of the int.Parse in SetCustomProductList, so a stored 3 shows as "3".
        /// </summary>
        internal static void SetCustomProductLists(ObservableCollection<ShoppingProductViewModel> collection, List<ShoppingProduct> shoppingProductList)
        {
            collection.Clear();
            foreach (var customProduct in shoppingProductList)
            {
                collection.Add(new ShoppingProductViewModel
                {
                    Id = customProduct.Id,
                    Name = customProduct.Name,
                    PLU = customProduct.PLU,
                    Quantity = customProduct.Quantity.ToString(),
                    Selected = customProduct.Selected
                });
            }
        }

    }
}

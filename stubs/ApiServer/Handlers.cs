// Stand-in for the Mundo Melrania backend API: one handler for each endpoint the app calls
// (ApiService, SecurityService), keyed by the setting name in AppConfigurations.resx that holds its path.
using System.Globalization;

namespace DalviDex.Stubs.ApiServer
{
    /// <summary>
    /// An endpoint: the setting key of its path, its verb, whether it needs a bearer token and a
    /// deviceId, whether the app appends a value to the path (SaveCity) and whether the app reads
    /// errors as a bare messages block (AcceptTerms).
    /// </summary>
    public record Endpoint(string Key, string Verb, Func<Call, Answer> Handle,
        bool Bearer = true, bool Device = false, bool AppendsValue = false, bool BareMessages = false);

    public partial class ServerState
    {
        public IEnumerable<Endpoint> Endpoints() => new[]
        {
            new Endpoint("GetAnonymousTokenEndpoint", "POST", AnonymousToken, Bearer: false, Device: true),
            new Endpoint("GetAnonymousRefreshTokenEndpoint", "POST", RefreshToken, Bearer: false, Device: true),
            new Endpoint("GetRefreshTokenEndpoint", "POST", RefreshToken, Bearer: false, Device: true),
            new Endpoint("SaveKeyEndPoint", "POST", SaveKey, Device: true),
            new Endpoint("InitializeEndPoint", "GET", Initialize),
            new Endpoint("RecoverPasswordEndpoint", "GET", ResetPassword),
            new Endpoint("GetLoginEndpoint", "POST", Login, Device: true),
            new Endpoint("RegisteClientEndPoint", "POST", RegisterUser, Device: true),
            new Endpoint("AcceptTermsEndPoint", "PUT", AcceptTerms, BareMessages: true),
            new Endpoint("UpdateProfileTempEndPoint", "POST", UpdateProfile),
            new Endpoint("GeneralPromotionsEndpoint", "GET", GeneralPromotions),
            new Endpoint("PromotionDetailEndpoint", "GET", PromotionDetail),
            new Endpoint("ClientPromotionsEndpoint", "GET", PersonalPromotions),
            new Endpoint("PersonalPromDetailEndpoint", "GET", PersonalPromotionDetail),
            new Endpoint("ClientPointsEndpoint", "GET", ClientPoints),
            new Endpoint("PointTransactionsEndpoint", "GET", PointTransactions),
            new Endpoint("AlliancesEndPoint", "GET", Alliances),
            new Endpoint("AllianceDetailEndPoint", "GET", AllianceDetail),
            new Endpoint("SweepstakesEndPoint", "GET", Sweepstakes),
            new Endpoint("SweepstakeDetailEndPoint", "GET", SweepstakeDetail),
            new Endpoint("CouponsEndPoint", "GET", Coupons),
            new Endpoint("RedeemAllianceEndPoint", "POST", RedeemAlliance, Device: true),
            new Endpoint("RedeemSweepstakesEndPoint", "POST", RedeemSweepstakes, Device: true),
            new Endpoint("PendingRedemptionsEndpoint", "GET", PendingRedemptions),
            new Endpoint("AllianceRedemptionEndPoint", "GET", c => RedemptionDetail(c, 2)),
            new Endpoint("SweeptakesRedemptionEndPoint", "GET", c => RedemptionDetail(c, 3)),
            new Endpoint("SendEmailRedemptionEndPoint", "POST", SendEmailRedemption),
            new Endpoint("CollectiblesEndpoint", "GET", Collectibles),
            new Endpoint("CollectibleDetailEndpoint", "GET", CollectibleDetail),
            new Endpoint("CollectibleCardsEndpoint", "GET", CollectibleCards),
            new Endpoint("CollectibleProductDetailEndPoint", "GET", CollectibleProductDetail),
            new Endpoint("PointCatalogEndpoint", "GET", PointCatalog),
            new Endpoint("ProductCatalogEndpoint", "GET", ProductCatalog),
            new Endpoint("StoresEndpoint", "POST", Stores),
            new Endpoint("SearchStoresEndpoint", "POST", SearchStores),
            new Endpoint("CitiesEndPoint", "GET", c => Answer.Ok(new { cities = Data.Cities })),
            new Endpoint("SegmentsEndPoint", "GET", c => Answer.Ok(new { segments = Data.Segments })),
            new Endpoint("NotificationCategoriesEndPoint", "GET", c => Answer.Ok(new { categories = Data.NotificationCategories })),
            new Endpoint("NotificationsEndPoint", "GET", Notifications),
            new Endpoint("SaveClientCityEndPoint", "PUT", SaveCity, AppendsValue: true),
            new Endpoint("NotificationsFlagEndPoint", "PUT", SaveFlagNotification),
            new Endpoint("RecommendedProductsEndPoint", "GET", c => Answer.Ok(new { Products = Data.RecommendedProducts })),
        };

        #region Tokens and keys

        Answer AnonymousToken(Call call) => Answer.Ok(TokenBody(Issue(call.DeviceId, null)));

        /// <summary>
        /// Body the app's stored Token, or for a client { DocumentType, DocumentNumber, RefreshToken }:
        /// the refresh token must be one issued here and the document, when given, the token's client's.
        /// </summary>
        Answer RefreshToken(Call call)
        {
            var old = FindRefresh(call.Text("RefreshToken"));
            if (old == null)
                return Answer.Error(401, "RefreshTokenInvalid", "El token de actualización no es válido.");

            var number = call.Text("DocumentNumber");
            var user = old.UserId == null ? null : FindUser(old.UserId);
            if (user != null && !string.IsNullOrEmpty(number) && !string.IsNullOrEmpty(user.DocumentNumber)
                && (user.DocumentNumber != number || user.DocumentType != (call.Number("DocumentType") ?? user.DocumentType)))
                return Answer.Error(401, "RefreshTokenInvalid", "El token de actualización no corresponde al cliente.");

            return Answer.Ok(TokenBody(Issue(old.DeviceId, old.UserId, old.RefreshToken)));
        }

        /// <summary>X25519 with the app's public key; the shared key is kept for the device. Answers a bare ServerSecret.</summary>
        Answer SaveKey(Call call)
        {
            var text = call.Text("PublicKey");
            byte[] clientPublic;
            try
            {
                clientPublic = string.IsNullOrEmpty(text) ? null : Crypto.FromHex(text);
            }
            catch (Exception)
            {
                clientPublic = null;
            }
            if (clientPublic == null || clientPublic.Length != 32)
                return Answer.Error(400, "ErrorPublicKeyNull", "La llave pública no es válida.");

            try
            {
                var (serverPublic, shared) = Crypto.Agree(clientPublic);
                Device(call.DeviceId).SharedKey = shared;
                return Answer.Ok(new { PublicKey = Crypto.ToHex(serverPublic) });
            }
            catch (Exception)
            {
                return Answer.Error(400, "ErrorPublicKeyNull", "La llave pública no es válida.");
            }
        }

        #endregion

        #region Account

        Answer Initialize(Call call)
        {
            var p = Data.Parameters ?? new Parameters();
            var device = Device(call.DeviceId);
            return Answer.Ok(new
            {
                idCity = call.User != null ? call.User.IdCity ?? 0 : device.IdCity,
                flagNotifications = call.User != null ? call.User.FlagNotifications : device.FlagNotifications,
                segment = call.User != null ? FindSegment(call.User.SegmentId) : null,
                urlWebClaves = p.UrlWebClaves,
                urlTerms = p.UrlTerms,
                urlSatisfactionPoll = p.UrlSatisfactionPoll,
                shoppingAppIOS = p.ShoppingAppIOS,
                shoppingAppAndroid = p.ShoppingAppAndroid,
                googlePlayShoppingApp = p.GooglePlayShoppingApp,
                appStoreShoppingApp = p.AppStoreShoppingApp
            });
        }

        /// <summary>Success has no "messages" at all (ForgotPasswordViewModel reads any messages block as a failure).</summary>
        Answer ResetPassword(Call call)
        {
            var user = FindUserByEmail(call.Value(0));
            if (user == null)
                return Answer.Error(404, "ClientNotRegistered", "El correo electrónico no está registrado.");

            Send(user.Email, "Restablecer tu contraseña de Mundo Melrania",
                string.Format("Hola {0}, sigue el enlace que te enviamos para crear una nueva contraseña.", user.FirstName));
            return Answer.Done();
        }

        /// <summary>Body UserCredentials { Email, Password (AES with the agreed key) }. Refusals are 4xx.</summary>
        Answer Login(Call call)
        {
            var user = FindUserByEmail(call.Text("Email"));
            if (user == null)
                return Answer.Error(404, "ClientNotRegistered", "El cliente no está registrado. Por favor regístrate.");

            if (!TryDecrypt(call, call.Text("Password"), out var password, out var error))
                return error ?? Answer.Error(401, "CredentialsInvalid", "El usuario o la contraseña no son correctos.");
            if (password != user.Password)
                return Answer.Error(401, "CredentialsInvalid", "El usuario o la contraseña no son correctos.");

            var session = Issue(call.DeviceId, user.Id);
            Device(call.DeviceId).PendingTermsUserId = user.ShowTerms ? user.Id : null;

            var body = TokenBody(session);
            body["client"] = ClientBody(user);
            return Answer.Ok(body);
        }

        /// <summary>Body User; the new client's tokens come back (ClientResponse). Refusals are 4xx.</summary>
        Answer RegisterUser(Call call)
        {
            var firstName = call.Text("FirstName");
            var lastName = call.Text("LastName");
            var email = call.Text("Email");
            var number = call.Text("DocumentNumber");
            var type = call.Number("DocumentType") ?? 0;

            // Without a document type or number (the app asks and lets the user go on), the client is temporary.
            var temporary = string.IsNullOrWhiteSpace(number) || type == 0;
            if (string.IsNullOrWhiteSpace(firstName) || string.IsNullOrWhiteSpace(lastName) || string.IsNullOrWhiteSpace(email)
                || (!temporary && !Data.DocumentTypes.Any(d => d.Type == type)))
                return Answer.Error(400, "ValidationError", "Los datos del registro están incompletos.");

            if (FindUserByEmail(email) != null || (!temporary && FindUserByDocument(type, number) != null))
                return Answer.Error(409, "ClientExists", "Ya existe un cliente registrado con este documento o correo electrónico.");

            if (!TryDecrypt(call, call.Text("Password"), out var password, out var error) || string.IsNullOrEmpty(password))
                return error ?? Answer.Error(400, "ValidationError", "La contraseña no es válida.");

            var idCity = call.Number("IdCity");
            var user = new UserRecord
            {
                Id = (Data.Users.Select(u => int.TryParse(u.Id, out var n) ? n : 0).DefaultIfEmpty(1000).Max() + 1).ToString(CultureInfo.InvariantCulture),
                FirstName = firstName.Trim(),
                LastName = lastName.Trim(),
                DocumentType = temporary ? 0 : type,
                DocumentNumber = temporary ? null : number.Trim(),
                UserTemp = temporary,
                MobileNumber = call.Text("MobileNumber"),
                Email = email.Trim(),
                Password = password,
                ShowTerms = call.Field("AcceptTerms")?.ToObject<bool>() != true,
                FlagNotifications = true,
                IdCity = idCity > 0 && Data.Cities.Any(c => c.Id == idCity) ? idCity : null,
                SegmentId = (Data.Parameters ?? new Parameters()).SignUpSegmentId
            };
            Data.Users.Add(user);
            Console.WriteLine("[registro] cliente {0} {1} ({2})", user.Id, user.Email, user.DocumentNumber);

            var body = TokenBody(Issue(call.DeviceId, user.Id));
            body["userId"] = user.Id;
            return Answer.Ok(body);
        }

        /// <summary>PUT with body "": the client of the token, or the one who logged in on this device with terms pending.</summary>
        Answer AcceptTerms(Call call)
        {
            var device = Device(call.Session.DeviceId ?? call.DeviceId);
            var user = call.User ?? (device.PendingTermsUserId != null ? FindUser(device.PendingTermsUserId) : null);
            if (user == null)
                return Answer.Error(401, "ClientNotRegistered", "Debe iniciar sesión para aceptar los términos.");

            user.ShowTerms = false;
            if (device.PendingTermsUserId == user.Id)
                device.PendingTermsUserId = null;
            return Answer.Ok(new { hasErrors = false, listMessages = new object[0] });
        }

        /// <summary>A temporary client completes its profile (document at least); new tokens come back.</summary>
        Answer UpdateProfile(Call call)
        {
            if (RequireUser(call) is Answer denied) return denied;
            var user = call.User;

            var type = call.Number("DocumentType") ?? 0;
            var number = call.Text("DocumentNumber");
            if (string.IsNullOrWhiteSpace(number) || !Data.DocumentTypes.Any(d => d.Type == type))
                return Answer.Error(400, "ValidationError", "El tipo y número de documento son obligatorios.");

            var other = FindUserByDocument(type, number);
            if (other != null && other != user)
                return Answer.Error(409, "ClientExists", "Ya existe un cliente registrado con este documento.");

            var email = call.Text("Email");
            if (!string.IsNullOrWhiteSpace(email))
            {
                var owner = FindUserByEmail(email);
                if (owner != null && owner != user)
                    return Answer.Error(409, "ClientExists", "Ya existe un cliente registrado con este correo electrónico.");
                user.Email = email.Trim();
            }

            user.DocumentType = type;
            user.DocumentNumber = number.Trim();
            if (!string.IsNullOrWhiteSpace(call.Text("FirstName"))) user.FirstName = call.Text("FirstName").Trim();
            if (!string.IsNullOrWhiteSpace(call.Text("LastName"))) user.LastName = call.Text("LastName").Trim();
            if (!string.IsNullOrWhiteSpace(call.Text("MobileNumber"))) user.MobileNumber = call.Text("MobileNumber").Trim();
            var idCity = call.Number("IdCity");
            if (idCity > 0 && Data.Cities.Any(c => c.Id == idCity)) user.IdCity = idCity;
            user.UserTemp = false;

            var body = TokenBody(Issue(call.Session.DeviceId, user.Id));
            body["userId"] = user.Id;
            return Answer.Ok(body);
        }

        /// <summary>PUT {cityId appended to the path}, body the same id.</summary>
        Answer SaveCity(Call call)
        {
            if (!int.TryParse(call.Value(0), out var cityId) || !Data.Cities.Any(c => c.Id == cityId))
                return Answer.Error(404, "CityNotFound", "La ciudad no existe.");

            if (call.User != null)
                call.User.IdCity = cityId;
            else
                Device(call.Session.DeviceId).IdCity = cityId;
            return Answer.Done();
        }

        /// <summary>PUT .../{True|False}, body the same flag.</summary>
        Answer SaveFlagNotification(Call call)
        {
            if (!bool.TryParse(call.Value(0), out var flag))
                return Answer.Error(400, "ValidationError", "El valor de las notificaciones no es válido.");

            if (call.User != null)
                call.User.FlagNotifications = flag;
            else
                Device(call.Session.DeviceId).FlagNotifications = flag;
            return Answer.Done();
        }

        #endregion

        #region Promotions and content

        static bool Active(Promotion p, DateTime now) => p.startDate <= now && p.EndDate >= now;

        Answer GeneralPromotions(Call call)
        {
            var now = DateTime.Now;
            return Answer.Ok(new
            {
                generalPromotions = Data.GeneralPromotions.Where(p => Active(p, now)).OrderByDescending(p => p.IsFeatured).ToList(),
                carouselPromotions = Data.CarouselPromotions.Where(p => Active(p, now)).ToList()
            });
        }

        /// <summary>The body made of the item found, or a 404 with the code and description when there is none.</summary>
        static Answer Found<T>(T item, Func<T, object> body, string description, string code = "NoDataFound") where T : class =>
            item == null ? Answer.Error(404, code, description) : Answer.Ok(body(item));

        Answer PromotionDetail(Call call) =>
            Found(Data.GeneralPromotions.Concat(Data.CarouselPromotions).FirstOrDefault(p => p.Id == call.Value(0)),
                promotion => new { generalPromotion = promotion }, "La promoción no existe.");

        IEnumerable<SegmentedEvent> EventsFor(UserRecord user) =>
            Data.SegmentedEvents.Where(e => e.EndDate >= DateTime.Now && (e.Segments.Count == 0 || e.Segments.Contains(user.SegmentId)));

        Answer PersonalPromotions(Call call)
        {
            if (RequireUser(call) is Answer denied) return denied;
            return Answer.Ok(new { segmentedPromotions = EventsFor(call.User).ToList() });
        }

        Answer PersonalPromotionDetail(Call call)
        {
            if (RequireUser(call) is Answer denied) return denied;
            return Found(EventsFor(call.User).FirstOrDefault(e => e.Id == call.Value(0)),
                item => new { segmentedPromotion = item }, "La promoción no existe.");
        }

        Answer Alliances(Call call) => Answer.Ok(new { Alliances = Data.Alliances });

        Answer AllianceDetail(Call call) =>
            Found(Data.Alliances.FirstOrDefault(a => a.Id == call.Value(0)), alliance => new { alliance }, "La alianza no existe.", "ErrorAllianceMissing");

        Answer Sweepstakes(Call call) => Answer.Ok(new { raffles = Data.Sweepstakes.Where(s => s.DrawDate >= DateTime.Today).ToList() });

        Answer SweepstakeDetail(Call call) =>
            Found(Data.Sweepstakes.FirstOrDefault(s => s.Id == call.Value(0)), raffle => new { raffle }, "El sorteo no existe.", "ErrorRaffleMissing");

        Answer PointCatalog(Call call) => Answer.Ok(new { products = Data.Catalog });

        Answer ProductCatalog(Call call) =>
            Found(Data.Catalog.FirstOrDefault(p => p.Id == call.Value(0)), product => new { product }, "El producto no existe.");

        Answer Collectibles(Call call) => Answer.Ok(new { continuityCampaigns = Data.Collectibles.OrderBy(c => c.Index).ToList() });

        Answer CollectibleDetail(Call call) =>
            Found(Data.Collectibles.FirstOrDefault(c => c.Id == call.Value(0)),
                campaign => new { products = Data.CollectibleProducts.Where(p => p.CampaignId == campaign.Id).ToList() }, "El coleccionable no existe.");

        /// <summary>The campaign with the stickers the client has collected in it (0 when anonymous).</summary>
        Answer CollectibleCards(Call call)
        {
            var campaign = Data.Collectibles.FirstOrDefault(c => c.Id == call.Value(0));
            if (campaign == null)
                return Answer.Error(404, "NoDataFound", "El coleccionable no existe.");

            int stickers = 0;
            call.User?.Stickers.TryGetValue(campaign.Id, out stickers);
            return Answer.Ok(new { catalogContinuityCampaign = campaign, balanceStickers = stickers });
        }

        Answer CollectibleProductDetail(Call call) =>
            Found(Data.CollectibleProducts.FirstOrDefault(p => p.Id == call.Value(0)), product => new { product }, "El producto no existe.");

        Answer Notifications(Call call)
        {
            var now = DateTime.Now;
            var userId = call.User?.Id;
            return Answer.Ok(new
            {
                Notifications = Data.Notifications
                    .Where(n => n.Publish && n.DateSend <= now && n.DateExpire >= now && (n.UserId == null || n.UserId == userId))
                    .OrderByDescending(n => n.DateSend).ToList()
            });
        }

        #endregion

        #region Points and coupons

        Answer ClientPoints(Call call)
        {
            if (RequireUser(call) is Answer denied) return denied;
            var user = call.User;
            return Answer.Ok(new
            {
                availablePoints = user.AvailablePoints,
                expirationPoints = user.ExpirationPoints,
                expirationDate = user.ExpirationDate
            });
        }

        /// <summary>GET .../{year}/{month}: the client's movements of that month, newest first.</summary>
        Answer PointTransactions(Call call)
        {
            if (RequireUser(call) is Answer denied) return denied;
            if (!int.TryParse(call.Value(0), out var year))
                return Answer.Error(400, "ErrorYearMissing", "Falta el año de la consulta.");
            if (!int.TryParse(call.Value(1), out var month))
                return Answer.Error(400, "ErrorMonthMissing", "Falta el mes de la consulta.");
            if (month < 1 || month > 12)
                return Answer.Error(400, "ErrorMonthInvalid", "El mes de la consulta no es válido.");

            var transactions = call.User.Transactions.Where(t => t.Date.Year == year && t.Date.Month == month)
                .OrderByDescending(t => t.Date).ToList();
            if (transactions.Count == 0)
                return Answer.Error(404, "NotExistsTransactions", "No tienes movimientos de puntos en este mes.");
            return Answer.Ok(new { transactions });
        }

        Answer Coupons(Call call)
        {
            if (RequireUser(call) is Answer denied) return denied;
            var now = DateTime.Now;
            foreach (var coupon in call.User.Coupons)
                coupon.ToExpire = coupon.EndDateRedemption >= now && coupon.EndDateRedemption <= now.AddDays(7);
            return Answer.Ok(new { coupons = call.User.Coupons });
        }

        #endregion

        #region Redemptions

        /// <summary>The passcode (AES with the agreed key) must be the client's points passcode.</summary>
        Answer CheckPasscode(Call call)
        {
            if (string.IsNullOrEmpty(call.User.Passcode))
                return Answer.Error(400, "ErrorStatusPasswordMissing", "No tienes una clave de puntos asignada.");
            if (!TryDecrypt(call, call.Text("PasswordRedemption"), out var passcode, out var error))
                return error ?? Answer.Error(401, "ErrorStatusPasswordInvalid", "La clave de puntos no es correcta.");
            if (passcode != call.User.Passcode)
                return Answer.Error(401, "ErrorStatusPasswordInvalid", "La clave de puntos no es correcta.");
            return null;
        }

        /// <summary>Takes the points and writes the movement.</summary>
        void Spend(UserRecord user, int points, string concept, string shop)
        {
            user.AvailablePoints -= points;
            user.Transactions.Add(new Transaction
            {
                Id = Crypto.NewCode("T-", 8),
                Date = DateTime.Now,
                Concept = concept,
                Shop = shop,
                Points = -points
            });
        }

        /// <summary>Body AllianceRedemption { IdAlliance, Quantity, PasswordRedemption, AdditionalInformation[] }.</summary>
        Answer RedeemAlliance(Call call)
        {
            if (RequireUser(call) is Answer denied) return denied;
            var user = call.User;

            var alliance = Data.Alliances.FirstOrDefault(a => a.Id == call.Text("IdAlliance"));
            if (alliance == null)
                return Answer.Error(404, "ErrorAllianceMissing", "La alianza no existe.");
            if (!alliance.Reedemable)
                return Answer.Error(400, "ErrorAllianceNotReedemable", "Esta alianza no se puede redimir.");

            int quantity = call.Number("Quantity") ?? 0;
            if (quantity < 1 || quantity > 10)
                return Answer.Error(400, "ValidationError", "La cantidad debe estar entre 1 y 10.");

            if (CheckPasscode(call) is Answer refused) return refused;

            var entries = new List<string>();
            if (alliance.AdditionalInformation)
            {
                var given = call.Texts("AdditionalInformation");
                if (given.Count == 0)
                    return Answer.Error(400, "ErrorAdditionalInformationMissing", string.Format("Debes ingresar {0}.", alliance.AdditionalInformationFieldName));
                if (given.Count < quantity)
                    return Answer.Error(400, "ErrorAdditionalInformationMissingQuantity", string.Format("Debes ingresar un {0} por cada unidad.", alliance.AdditionalInformationFieldName));
                entries = given.Take(quantity).ToList();
                if (entries.Any(string.IsNullOrWhiteSpace))
                    return Answer.Error(400, "ErrorAdditionalInformationMissingItem", string.Format("Falta un {0}.", alliance.AdditionalInformationFieldName));
                if (entries.Any(e => e.Length < alliance.AdditionalInformationFieldLength))
                    return Answer.Error(400, "ErrorAdditionalInformationLength", string.Format("El {0} debe tener al menos {1} caracteres.", alliance.AdditionalInformationFieldName, alliance.AdditionalInformationFieldLength));
                if (alliance.AdditionalInformationDataType == 1 && entries.Any(e => !e.All(char.IsDigit)))
                    return Answer.Error(400, "ErrorAdditionalInformationDataType", string.Format("El {0} debe ser numérico.", alliance.AdditionalInformationFieldName));
            }

            int total = alliance.PointsValue * quantity;
            if (total > user.AvailablePoints)
                return Answer.Error(400, "ErrorBalancePointsInsufficient", "No tienes puntos suficientes para esta redención.");

            Spend(user, total, "Redención alianza: " + alliance.Title, alliance.Allied);

            var now = DateTime.Now;
            var redemption = new Redemption
            {
                Id = NextRedemptionId(),
                IdConcept = int.TryParse(alliance.Id, out var id) ? id : 0,
                Description = alliance.Subtitle,
                NameConcept = alliance.Title,
                NameAllied = alliance.Allied,
                DateExpire = now.Date.AddDays(alliance.ValidDays),
                ConceptType = 2,
                DateRedemption = now,
                Quantity = quantity,
                TotalPoints = total,
                Image = alliance.Image,
                BarcodeType = alliance.BarcodeType,
                Terms = alliance.TermsConditions,
                Code = Crypto.NewCode("MLR", 9),
                AdditionalInformation = alliance.AdditionalInformation,
                AdditionalInformationFieldName = alliance.AdditionalInformationFieldName,
                Codes = Enumerable.Range(0, quantity).Select(i => new Participation
                {
                    Code = Crypto.NewCode("AL-", 8),
                    Value = alliance.AdditionalInformation ? entries[i] : null
                }).ToList()
            };
            user.Redemptions.Add(redemption);
            Console.WriteLine("[redención] {0} alianza {1} x{2}: {3} puntos", user.Id, alliance.Id, quantity, total);
            return Answer.Ok(new { Redemption = WithExpiry(redemption) });
        }

        /// <summary>Body SweepstakesRedemption { IdRaffle, Quantity, PasswordRedemption, Numbers[] (4 digits each when RaffleType is 1) }.</summary>
        Answer RedeemSweepstakes(Call call)
        {
            if (RequireUser(call) is Answer denied) return denied;
            var user = call.User;

            var raffle = Data.Sweepstakes.FirstOrDefault(s => s.Id == call.Text("IdRaffle"));
            if (raffle == null || raffle.DrawDate < DateTime.Today)
                return Answer.Error(404, "ErrorRaffleMissing", "El sorteo no existe.");

            int quantity = call.Number("Quantity") ?? 0;
            if (quantity < 1 || quantity > 10)
                return Answer.Error(400, "ValidationError", "La cantidad debe estar entre 1 y 10.");

            if (CheckPasscode(call) is Answer refused) return refused;

            var taken = new HashSet<int>(Data.Users.SelectMany(u => u.Redemptions)
                .Where(r => r.ConceptType == 3 && r.IdConcept.ToString(CultureInfo.InvariantCulture) == raffle.Id && r.Numbers != null)
                .SelectMany(r => r.Numbers));
            List<int> numbers;
            if (raffle.RaffleType == 1)
            {
                var given = call.Texts("Numbers").Take(quantity).ToList();
                if (given.Count < quantity || given.Any(string.IsNullOrWhiteSpace))
                    return Answer.Error(400, "ErrorRaffleNumbersMissing", "Debes ingresar un número por cada participación.");
                if (given.Any(n => n.Length != 4 || !n.All(char.IsDigit)))
                    return Answer.Error(400, "ErrorRaffleNumbersInvalid", "Los números deben tener 4 dígitos.");
                numbers = given.Select(n => int.Parse(n, CultureInfo.InvariantCulture)).ToList();
                if (numbers.Distinct().Count() != numbers.Count || numbers.Any(taken.Contains))
                    return Answer.Error(400, "ErrorRaffleNumbersInvalid", "Alguno de los números ya fue elegido. Por favor elige otro.");
            }
            else
            {
                numbers = new List<int>();
                while (numbers.Count < quantity)
                {
                    int n = Random.Shared.Next(1000, 10000);
                    if (!taken.Contains(n) && !numbers.Contains(n))
                        numbers.Add(n);
                }
            }

            int total = raffle.PointsValue * quantity;
            if (total > user.AvailablePoints)
                return Answer.Error(400, "ErrorBalancePointsInsufficient", "No tienes puntos suficientes para esta redención.");

            Spend(user, total, "Participación sorteo: " + raffle.Title, null);

            var now = DateTime.Now;
            var redemption = new Redemption
            {
                Id = NextRedemptionId(),
                IdConcept = int.TryParse(raffle.Id, out var id) ? id : 0,
                Description = raffle.Subtitle,
                NameConcept = raffle.Title,
                DateExpire = raffle.DrawDate,
                ConceptType = 3,
                DateRedemption = now,
                Quantity = quantity,
                TotalPoints = total,
                Image = raffle.Image,
                BarcodeType = 2,
                Terms = raffle.TermsConditions,
                Code = Crypto.NewCode("MLR", 9),
                Numbers = numbers
            };
            user.Redemptions.Add(redemption);
            Console.WriteLine("[redención] {0} sorteo {1} x{2}: {3} puntos", user.Id, raffle.Id, quantity, total);
            return Answer.Ok(new { Redemption = WithExpiry(redemption) });
        }

        static Redemption WithExpiry(Redemption redemption)
        {
            redemption.ToExpire = redemption.DateExpire <= DateTime.Now.AddDays(7);
            return redemption;
        }

        Answer PendingRedemptions(Call call)
        {
            if (RequireUser(call) is Answer denied) return denied;
            return Answer.Ok(new
            {
                redemptions = call.User.Redemptions.Where(r => r.DateExpire >= DateTime.Today)
                    .OrderByDescending(r => r.DateRedemption).Select(WithExpiry).ToList()
            });
        }

        Answer RedemptionDetail(Call call, int conceptType)
        {
            if (RequireUser(call) is Answer denied) return denied;
            return Found(call.User.Redemptions.FirstOrDefault(r => r.Id == call.Value(0) && r.ConceptType == conceptType),
                redemption => new { Redemption = WithExpiry(redemption) }, "La redención no existe.");
        }

        /// <summary>Body Redemption, with idRedemption and code filled: the redemption is e-mailed to the client.</summary>
        Answer SendEmailRedemption(Call call)
        {
            if (RequireUser(call) is Answer denied) return denied;
            var id = call.Text("idRedemption");
            var redemption = call.User.Redemptions.FirstOrDefault(r => r.Id == id);
            if (redemption == null)
                return Answer.Error(404, "NoDataFound", "La redención no existe.");

            var title = string.IsNullOrEmpty(redemption.NameAllied) ? redemption.NameConcept : redemption.NameAllied + ": " + redemption.NameConcept;
            Send(call.User.Email, "Tu redención " + title,
                string.Format("Código {0}, {1} unidad(es), vence el {2:dd/MM/yyyy}.", call.Text("code") ?? redemption.Code, redemption.Quantity, redemption.DateExpire),
                redemption.Id);
            return Answer.Done();
        }

        #endregion

        #region Stores

        /// <summary>Body SearchParameters { Latitude, Longitude }: the stores within the radius, nearest first.</summary>
        Answer Stores(Call call)
        {
            var latitude = call.Real("Latitude");
            var longitude = call.Real("Longitude");
            if (latitude == null || longitude == null || (latitude == 0 && longitude == 0))
                return Answer.Error(400, "ValidationError", "La latitud y la longitud son obligatorias.");

            var radius = (Data.Parameters ?? new Parameters()).StoresRadiusKm;
            return Answer.Ok(new
            {
                dependencies = Data.Stores
                    .Select(s => new { store = s, km = DistanceKm(latitude.Value, longitude.Value, s.Latitude, s.Longitude) })
                    .Where(x => x.km <= radius).OrderBy(x => x.km).Select(x => x.store).ToList()
            });
        }

        /// <summary>Body ParametersSearchStores { IdCity, Services }: the stores of the city and/or offering the service.</summary>
        Answer SearchStores(Call call)
        {
            var idCity = call.Number("IdCity") ?? 0;
            var service = Fold(call.Text("Services")).Trim();
            if (idCity <= 0 && service.Length == 0)
                return Answer.Error(400, "ValidationError", "Indica una ciudad o un servicio para buscar.");
            if (idCity > 0 && !Data.Cities.Any(c => c.Id == idCity))
                return Answer.Error(404, "CityNotFound", "La ciudad no existe.");

            return Answer.Ok(new
            {
                dependencies = Data.Stores
                    .Where(s => idCity <= 0 || s.City == idCity)
                    .Where(s => service.Length == 0 || s.Services.Any(x => Fold(x.Service).Contains(service)))
                    .OrderBy(s => s.Name).ToList()
            });
        }

        #endregion
    }
}

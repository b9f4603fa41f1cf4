// Stand-in for the Mundo Melrania backend API: its in-memory state for one run (seeded from
// seed.json), the tokens it issues and checks, the keys agreed per device, and the answer shapes
// the app reads (the "messages" block of ResponseBase: hasErrors + listMessages of code/description).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DalviDex.Stubs.ApiServer
{
    /// <summary>What a handler answers: an HTTP status and a body serialized as JSON.</summary>
    public class Answer
    {
        public int Status { get; set; } = 200;
        public object Body { get; set; }
        /// <summary>Set on errors: the bare messages block (AcceptTerms reads it without the wrapper).</summary>
        public object Messages { get; set; }

        public static Answer Ok(object body) => new Answer { Body = body };

        /// <summary>Success without data: no "messages", which the app reads as success.</summary>
        public static Answer Done() => new Answer { Body = new { } };

        public static Answer Error(int status, string code, string description)
        {
            var messages = new
            {
                hasErrors = true,
                listMessages = new[] { new { code, description, isError = true } }
            };
            return new Answer { Status = status, Body = new { messages }, Messages = messages };
        }
    }

    /// <summary>An issued pair of tokens: anonymous when UserId is null.</summary>
    public class Session
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public string DeviceId { get; set; }
        public string UserId { get; set; }
        public DateTimeOffset Expires { get; set; }
    }

    /// <summary>What the server keeps for a device: the agreed key and the anonymous user's choices.</summary>
    public class DeviceState
    {
        public byte[] SharedKey { get; set; }
        public int IdCity { get; set; }
        public bool FlagNotifications { get; set; } = true;
        /// <summary>Client who logged in on this device and still has to accept the terms.</summary>
        public string PendingTermsUserId { get; set; }
    }

    /// <summary>A message the server would have e-mailed (recorded, and printed on the console).</summary>
    public class SentMail
    {
        public DateTime Date { get; set; }
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string RedemptionId { get; set; }
    }

    /// <summary>One request: its headers, path values (p0, p1) and JSON body.</summary>
    public class Call
    {
        public HttpContext Context { get; set; }
        public string[] Values { get; set; }
        public JToken Body { get; set; }
        public Session Session { get; set; }
        public UserRecord User { get; set; }

        public string Header(string name) =>
            Context.Request.Headers.TryGetValue(name, out var value) ? value.ToString() : null;

        public string DeviceId => Header("deviceId");

        public string Value(int index) => Values.Length > index ? Values[index] : null;

        /// <summary>A body field, matched case-insensitively as Newtonsoft does.</summary>
        public JToken Field(string name) =>
            Body is JObject obj && obj.GetValue(name, StringComparison.OrdinalIgnoreCase) is JToken token && token.Type != JTokenType.Null ? token : null;

        public string Text(string name) => Field(name)?.ToString();

        public int? Number(string name)
        {
            var token = Field(name);
            if (token == null) return null;
            return int.TryParse(token.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) ? n : null;
        }

        public double? Real(string name)
        {
            var token = Field(name);
            if (token == null) return null;
            return double.TryParse(token.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : null;
        }

        public List<string> Texts(string name) =>
            Field(name) is JArray array ? array.Select(t => t.Type == JTokenType.Null ? null : t.ToString()).ToList() : new List<string>();
    }

    public partial class ServerState
    {
        public const string SubscriptionKey = "melrania-local-subscription-key";

        public SeedData Data { get; }
        public string SiteId { get; }
        public TimeSpan TokenLifetime { get; }
        public List<SentMail> Outbox { get; } = new();

        readonly Dictionary<string, Session> byAccess = new();
        readonly Dictionary<string, Session> byRefresh = new();
        readonly Dictionary<string, DeviceState> devices = new();
        int nextRedemption = 1;

        public ServerState(SeedData data, string siteId, TimeSpan tokenLifetime)
        {
            Data = data;
            SiteId = siteId;
            TokenLifetime = tokenLifetime;
            nextRedemption = 1 + data.Users.SelectMany(u => u.Redemptions).Count();
        }

        #region Seed

        /// <summary>
        /// Reads seed.json. Dates may be written relative to the day the server starts:
        /// "hoy", "hoy+30", "hoy-45" (days), or "mes-N/D" (day D of the month N months back, never
        /// later than today), so point movements always fall in the months the app asks for.
        /// </summary>
        public static SeedData LoadSeed(string path)
        {
            var root = JToken.Parse(File.ReadAllText(path));
            foreach (var value in root.SelectTokens("$..*").OfType<JValue>().Where(v => v.Type == JTokenType.String).ToList())
            {
                var date = RelativeDate((string)value.Value);
                if (date.HasValue)
                    value.Value = date.Value.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            }
            return root.ToObject<SeedData>();
        }

        static DateTime? RelativeDate(string text)
        {
            var today = DateTime.Today;
            var days = Regex.Match(text, @"^hoy(?:([+-]\d+))?$");
            if (days.Success)
                return today.AddDays(days.Groups[1].Success ? int.Parse(days.Groups[1].Value) : 0);

            var month = Regex.Match(text, @"^mes-(\d+)/(\d+)$");
            if (month.Success)
            {
                var first = new DateTime(today.Year, today.Month, 1).AddMonths(-int.Parse(month.Groups[1].Value));
                int day = Math.Min(int.Parse(month.Groups[2].Value), DateTime.DaysInMonth(first.Year, first.Month));
                var date = first.AddDays(day - 1).AddHours(10);
                return date > DateTime.Now ? today : date;
            }
            return null;
        }

        #endregion

        #region Checks

        /// <summary>Headers every call carries (RestClientService, SecurityService).</summary>
        public Answer CheckHeaders(Call call)
        {
            if (call.Header("Ocp-Apim-Subscription-Key") != SubscriptionKey)
                return Answer.Error(401, "UnknownError", "Falta la clave de suscripción o no es válida.");

            var siteId = call.Header("siteId");
            if (string.IsNullOrEmpty(siteId))
                return Answer.Error(400, "HeaderWhitoutSiteId", "Falta el encabezado siteId.");
            if (siteId != SiteId)
                return Answer.Error(400, "ErorrSiteIdInvalid", "El sitio indicado no es válido.");

            return null;
        }

        public Answer CheckDevice(Call call) =>
            string.IsNullOrEmpty(call.DeviceId) ? Answer.Error(400, "ErrorDeviceIdMissing", "Falta el identificador del dispositivo.") : null;

        /// <summary>The bearer token must be one this server issued and not yet expired.</summary>
        public Answer CheckBearer(Call call)
        {
            var header = call.Header("Authorization");
            if (string.IsNullOrEmpty(header) || !header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                return Answer.Error(401, "WhitoutPublicToken", "Falta el token de acceso.");

            if (!byAccess.TryGetValue(header.Substring(7).Trim(), out var session) || session.Expires <= DateTimeOffset.UtcNow)
                return Answer.Error(401, "WhitoutPublicToken", "El token de acceso no es válido o ya venció.");

            call.Session = session;
            call.User = session.UserId == null ? null : FindUser(session.UserId);
            return null;
        }

        public Answer RequireUser(Call call) =>
            call.User == null ? Answer.Error(401, "ClientNotRegistered", "Debe iniciar sesión para consultar esta información.") : null;

        #endregion

        #region Tokens

        /// <summary>A new access token; a refresh stays on its refresh token, which is valid for the run.</summary>
        public Session Issue(string deviceId, string userId, string refreshToken = null)
        {
            var session = new Session
            {
                AccessToken = Crypto.NewToken(),
                RefreshToken = refreshToken ?? Crypto.NewToken(),
                DeviceId = deviceId,
                UserId = userId,
                Expires = DateTimeOffset.UtcNow.Add(TokenLifetime)
            };
            byAccess[session.AccessToken] = session;
            byRefresh[session.RefreshToken] = session;
            return session;
        }

        public Session FindRefresh(string refreshToken) =>
            refreshToken != null && byRefresh.TryGetValue(refreshToken, out var session) ? session : null;

        /// <summary>
        /// Body SecurityService.SaveToken parses as its Token: ExpiresIn is an absolute Unix time in
        /// seconds; the access token is "token".
        /// </summary>
        public static Dictionary<string, object> TokenBody(Session session) => new()
        {
            ["token"] = session.AccessToken,
            ["refreshToken"] = session.RefreshToken,
            ["expiresIn"] = session.Expires.ToUnixTimeSeconds()
        };

        #endregion

        #region Lookups

        public DeviceState Device(string deviceId)
        {
            deviceId ??= string.Empty;
            if (!devices.TryGetValue(deviceId, out var device))
                devices[deviceId] = device = new DeviceState();
            return device;
        }

        public UserRecord FindUser(string id) => Data.Users.FirstOrDefault(u => u.Id == id);

        public UserRecord FindUserByEmail(string email) =>
            string.IsNullOrWhiteSpace(email) ? null : Data.Users.FirstOrDefault(u => string.Equals(u.Email, email.Trim(), StringComparison.OrdinalIgnoreCase));

        public UserRecord FindUserByDocument(int type, string number) =>
            string.IsNullOrWhiteSpace(number) ? null : Data.Users.FirstOrDefault(u => u.DocumentType == type && u.DocumentNumber == number.Trim());

        public Segment FindSegment(int id) => Data.Segments.FirstOrDefault(s => s.Id == id);

        /// <summary>The client as LoginResponse "client" (the app's User model).</summary>
        public object ClientBody(UserRecord user) => new
        {
            user.Id,
            user.FirstName,
            user.LastName,
            user.DocumentType,
            user.DocumentNumber,
            user.MobileNumber,
            user.Email,
            user.ShowTerms,
            user.FlagNotifications,
            user.IdCity,
            user.UserTemp,
            Segment = FindSegment(user.SegmentId)
        };

        public string NextRedemptionId() => string.Format(CultureInfo.InvariantCulture, "RD-{0:D5}", nextRedemption++);

        /// <summary>Decrypts what the app encrypted with the key agreed through SaveKey on this device.</summary>
        public bool TryDecrypt(Call call, string cipherText, out string plainText, out Answer error)
        {
            plainText = null;
            error = null;
            var key = Device(call.DeviceId).SharedKey;
            if (key == null)
            {
                error = Answer.Error(400, "ErrorPublicKeyNull", "No se ha acordado una llave con este dispositivo.");
                return false;
            }
            if (string.IsNullOrEmpty(cipherText))
                return false;
            try
            {
                plainText = Crypto.Decrypt(cipherText, key);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Send(string to, string subject, string body, string redemptionId = null)
        {
            var mail = new SentMail { Date = DateTime.Now, To = to, Subject = subject, Body = body, RedemptionId = redemptionId };
            Outbox.Add(mail);
            Console.WriteLine("[correo] para {0}: {1}", to, subject);
        }

        public static double DistanceKm(double lat1, double lon1, double lat2, double lon2)
        {
            double rad(double d) => d * Math.PI / 180;
            var dLat = rad(lat2 - lat1);
            var dLon = rad(lon2 - lon1);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(rad(lat1)) * Math.Cos(rad(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        public static string Fold(string text) =>
            new string((text ?? string.Empty).Normalize(System.Text.NormalizationForm.FormD)
                .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray()).ToLowerInvariant();

        #endregion
    }
}

/*
 * Checks the side menu, the hub's general and personal promotions, favourites with their calendar
 * reminders, coupons, tiers, content terms and the analytics events. It does this by reading both
 * the phone's screen and its output lines. Most tests start from NewLoggedIn, which gives a phone
 * signed in as user 1001 on a fresh local storage. The restart tests reuse one storage path across
 * two phones, so the second phone starts from what the first one saved. Reminder ids are taken
 * from the output when a reminder is created and expected again when it is removed.
 */
using System;
using System.Text.RegularExpressions;
using DalviDex.Phone;
using Xunit;
using static DalviDex.Tests.PhoneSteps;

namespace DalviDex.Tests
{
    /// <summary>
    /// The side menu and its links, promotions, favourites with their reminders, coupons, segments,
    /// content terms and the metrics, driven on the stand-in phone against the stand-in server.
    /// </summary>
    [Collection("app")]
    public class PromotionsTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// A single fixture serves every test in the class, and each phone it starts talks to that
        /// same server.
        /// </summary>
        private readonly ServerFixture server;

        public PromotionsTests(ServerFixture server)
        {
            this.server = server;
        }

        #region Jobs

        [Fact]
        public void SideMenuPointsSubMenuAndExternalLinks()
        {
            using (var phone = NewLoggedIn())
            {
                // Menu links that leave the app are checked only through output lines: the opened
                // address, then the analytics event carrying the client id.
                OpenMenuItem(phone, "Clave de puntos");
                phone.WaitForLine(">> abre https://mundomelrania.example/clave-de-puntos");
                phone.WaitForLine("[Analytics] PasswordWebPage ClientId=1001");

                OpenMenuItem(phone, "App de pagos Melrania");
                phone.WaitForLine(">> tienda de aplicaciones: https://play.google.com/store/apps/details?id=co.melrania.pagos");
                phone.WaitForLine("[Analytics] PaymentsAppDetail ClientId=1001");
                // After the payments link, the app must be back on the hub before the points menu
                // can be tapped.
                phone.WaitFor("[MainHubPage]");

                Tap(phone, "Mis puntos");
                phone.WaitFor("[PointsMenuPage]");
                Tap(phone, "Transferir puntos");
                phone.WaitFor("[PointTransfersPage]");
                phone.Send("back");
                phone.WaitFor("[PointsMenuPage]");
                // Here the movements list is opened without a month being chosen, so it must show
                // a purchase row on its own.
                Tap(phone, "Movimientos");
                phone.WaitFor("Melrania Andino | Compra");

                OpenMenuItem(phone, "Inicio");
                phone.WaitFor("[MainHubPage]");
            }
        }

        [Fact]
        public void PromotionsGeneralPersonalAndCarouselOpenTheirDetail()
        {
            using (var phone = NewLoggedIn())
            {
                // The signed-in hub already lists general promotions, so no tap is needed to find
                // this one.
                Assert.Contains("2x1 en café de origen", phone.Screen);
                Tap(phone, "Para ti");
                phone.WaitFor("Degustación de vinos");
                Tap(phone, "Degustación de vinos");
                phone.WaitFor("degustación de vinos chilenos");
                // Every detail screen sends an analytics event naming the client and the content
                // id opened.
                phone.WaitForLine("[Analytics] PersonalPromotionDetail ClientId=1001, ContentId=21");

                phone.Send("back");
                phone.WaitFor("[MainHubPage]");
                // The carousel's Ver button is found by its full "[button] Ver" text, so it is not
                // confused with other elements that contain "Ver".
                Tap(phone, "[button] Ver");
                phone.WaitFor("Electrodomésticos, menaje y decoración");
                phone.WaitForLine("[Analytics] GeneralAnnouncementeDetail ClientId=1001, ContentId=11");
            }
        }

        [Fact]
        public void FavouriteWithReminderIsMarkedAndUnmarked()
        {
            using (var phone = NewLoggedIn())
            {
                Tap(phone, "2x1 en café de origen");
                phone.WaitFor("[PromotionDetailsPage]");
                Tap(phone, "Agregar a mis favoritos");
                phone.WaitFor("ALERTA: Agregar recordatorio");
                // Accepting the reminder alert creates a calendar reminder, and its id is read
                // from the output for the removal check below.
                phone.Send("Aceptar");
                phone.WaitFor("[switch] sí");
                var id = ReminderId(phone, "2x1 en café de origen");
                phone.WaitForLine("[Analytics] FavoritedPromotion ClientId=1001, ContentId=1");

                // A second tap on the same control unmarks the favourite, and removing the
                // favourite also removes that reminder.
                Tap(phone, "Agregar a mis favoritos");
                phone.WaitFor("[switch] no");
                phone.WaitForLine(">> calendario: recordatorio " + id + " eliminado");
            }
        }

        [Fact]
        public void FavouritesAreListedAndKeptAcrossARestart()
        {
            // One storage path is shared by both phones in this test, so the favourites saved by
            // the first phone are there on the second.
            string storage = ServerFixture.NewStorage();
            using (var phone = NewLoggedIn(storage))
            {
                // Answering Cancelar keeps the favourite but creates no reminder, which the
                // absence of any calendar line below confirms.
                AddFavourite(phone, "2x1 en café de origen", "Cancelar");
                Tap(phone, "Para ti");
                phone.WaitFor("10 % en tu primera compra del mes");
                AddFavourite(phone, "10 % en tu primera compra del mes", "Cancelar");

                OpenMenuItem(phone, "Mis favoritos");
                // Favourites are listed as "Promoción <id>"; 23 is the personal promotion and 1
                // the general one added first.
                var list = phone.WaitFor("Promoción 23");
                Assert.Contains("Promoción 1 |", list);
                Assert.DoesNotContain(">> calendario", phone.Output);
            }

            // StartPhone on the saved storage goes straight to the hub, with no welcome and no
            // sign-in, so the session is kept in that storage.
            using (var phone = server.StartPhone(storage))
            {
                phone.WaitFor("[MainHubPage]");
                OpenMenuItem(phone, "Mis favoritos");
                phone.WaitFor("Promoción 23");
                Tap(phone, "Promoción 23");
                phone.WaitFor("Presenta tu documento en caja");
                // The restarted phone still shows the favourite switch turned on, so the flag is
                // read back from storage.
                phone.WaitFor("[switch] sí");
            }
        }

        [Fact]
        public void PersonalCouponsDetailAndBarcode()
        {
            using (var phone = NewLoggedIn())
            {
                OpenMenuItem(phone, "Mis cupones");
                var list = phone.WaitFor("Vuelve y gana");
                Assert.Contains("Descuento en carnes", list);
                phone.WaitForLine("[Analytics] PersonalCouponsList ClientId=1001");

                Tap(phone, "Descuento en carnes");
                var detail = phone.WaitFor("[PersonalCouponsDetailsPage]");
                Assert.Contains("7701 2345 6789 0", detail);
                Assert.Contains("Código corto: CARN15", detail);
                // The barcode is rendered from the coupon code without its spaces, using the
                // CODE_128 format.
                phone.WaitForLine(">> código de barras CODE_128 \"7701234567890\"");
            }
        }

        [Fact]
        public void SegmentsPageListsTheTiers()
        {
            // This phone is left anonymous: it taps past the welcome without signing in, so the
            // tiers page needs no session.
            using (var phone = server.NewPhone())
            {
                phone.WaitFor("[WelcomeMelraniaPage]");
                Tap(phone, "Comenzar");
                phone.WaitFor("[MainHubPage]");
                OpenMenuItem(phone, "Niveles");
                var page = phone.WaitFor("Élite | 20.000 puntos o más");
                Assert.Contains("Clásico | De 0 a 4.999 puntos", page);
                Assert.Contains("Preferencial | De 5.000 a 19.999 puntos", page);
            }
        }

        [Fact]
        public void ContentTermsOfAPromotion()
        {
            using (var phone = NewLoggedIn())
            {
                Tap(phone, "30 % en frutas y verduras");
                phone.WaitFor("[PromotionDetailsPage]");
                Tap(phone, "Términos y condiciones");
                var terms = phone.WaitFor("[ContentTermsPage]");
                Assert.Contains("30 % en frutas y verduras", terms);
                Assert.Contains("Aplica solo los martes. No acumulable con otras promociones.", terms);
            }
        }

        [Fact]
        public void MetricsReachTheAnalyticsWithTheirProperties()
        {
            using (var phone = NewLoggedIn())
            {
                // The login event carries a Duration whose value varies, so it is matched with a
                // pattern; Multiline lets $ end any output line, and \r? accepts CRLF output.
                Assert.Matches(new Regex(@"\[Analytics\] Login ClientId=1001, Duration=\d+\r?$", RegexOptions.Multiline), phone.Output);

                Tap(phone, "2x1 en café de origen");
                phone.WaitFor("[PromotionDetailsPage]");
                phone.WaitForLine("[Analytics] GeneralPromotionDetail ClientId=1001, ContentId=1");
                Tap(phone, "Ver más");
                phone.WaitForLine(">> abre https://mundomelrania.example/promociones/cafe");
                // Tapping Ver más both opens the promotion's external page and sends a buy event
                // for the same content id.
                phone.WaitForLine("[Analytics] BuyContent ClientId=1001, ContentId=1");

                OpenMenuItem(phone, "Aliados");
                phone.WaitFor("Cinemas Aurora");
                phone.WaitForLine("[Analytics] AlliancesList ClientId=1001");
            }
        }

        #endregion

        #region Rules

        [Fact]
        public void EndedPromotionIsNotFavourited()
        {
            using (var phone = NewLoggedIn())
            {
                // A push for general promotion 4, which ended three days ago.
                phone.Send("notify 1 4 2");
                // Opening from a notification sends its own event, naming both the content id and
                // the content type.
                phone.WaitFor("Temporada escolar");
                phone.WaitForLine("[Analytics] NotificationDetailOpen ClientId=1001, ContentId=4, ContentType=1");
                Tap(phone, "Agregar a mis favoritos");
                phone.WaitFor("Esta promoción ya terminó");
                phone.Send("Aceptar");
                // Marking an ended promotion is refused, so the switch stays off and no favourite
                // event is ever sent.
                Assert.Contains("[switch] no", phone.WaitFor("[PromotionDetailsPage]"));
                Assert.DoesNotContain("FavoritedPromotion", phone.Output);
            }
        }

        [Fact]
        public void ReminderOfAFavouriteIsRemovedAfterARestart()
        {
            string storage = ServerFixture.NewStorage();
            string id;
            using (var phone = NewLoggedIn(storage))
            {
                Tap(phone, "[button] Ver");
                phone.WaitFor("[PromotionDetailsPage]");
                Tap(phone, "Agregar a mis favoritos");
                phone.WaitFor("ALERTA: Agregar recordatorio");
                phone.Send("Aceptar");
                phone.WaitFor("[switch] sí");
                // The id is kept outside the using block because the reminder is removed by a
                // second phone started on the same storage.
                id = ReminderId(phone, "Feria del hogar");
            }

            using (var phone = server.StartPhone(storage))
            {
                phone.WaitFor("[MainHubPage]");
                OpenMenuItem(phone, "Mis favoritos");
                phone.WaitFor("Promoción 11");
                Tap(phone, "Promoción 11");
                phone.WaitFor("Electrodomésticos, menaje y decoración");
                Tap(phone, "Agregar a mis favoritos");
                phone.WaitFor("[switch] no");
                // The reminder created before the restart is still known after it, so unmarking
                // removes the calendar entry with the same id.
                phone.WaitForLine(">> calendario: recordatorio " + id + " eliminado");

                OpenMenuItem(phone, "Mis favoritos");
                var list = phone.WaitFor("Tus promociones favoritas");
                // After being unmarked, promotion 11 is gone from the favourites list.
                Assert.DoesNotContain("Promoción 11", list);
            }
        }

        [Fact]
        public void AfterLogoutTheHubShowsGeneralPromotionsAndTheNextUserGetsTheirOwn()
        {
            using (var phone = NewLoggedIn())
            {
                Tap(phone, "Para ti");
                phone.WaitFor("Bono de cumpleaños");
                phone.Send("menu");
                phone.WaitFor("Cerrar sesión");
                Tap(phone, "Cerrar sesión");
                phone.WaitFor("ALERTA");
                phone.Send("Aceptar");
                // The tutorial steps are for anonymous users only.
                phone.WaitFor("Regístrate | Crea tu cuenta");
                phone.Send("menu");
                phone.WaitFor("[MainHubPage]");
                var hub = phone.WaitFor("Puntos dobles en aseo");
                // The signed-out hub shows only general promotions, so the previous user's
                // personal one is gone.
                Assert.DoesNotContain("Bono de cumpleaños", hub);

                // Ana María is Élite (segment 3): her events, not Laura's (segment 2).
                Login(phone, "ana.perez@correo.example", "AnaPerez9", "Hola Ana María");
                Tap(phone, "Para ti");
                var personal = phone.WaitFor("Domicilio gratis");
                // The next user sees the personal promotions of their own segment and none of the
                // previous user's.
                Assert.DoesNotContain("Bono de cumpleaños", personal);
            }
        }

        [Fact]
        public void CouponsNearTheirEndShowTheEndingDate()
        {
            using (var phone = NewLoggedIn())
            {
                OpenMenuItem(phone, "Mis cupones");
                phone.WaitFor("Vuelve y gana");
                Tap(phone, "Descuento en carnes");
                // A coupon that is not close to its end shows no ending date at all.
                Assert.DoesNotContain("Fecha de vencimiento", phone.WaitFor("[PersonalCouponsDetailsPage]"));

                phone.Send("back");
                phone.WaitFor("[PersonalCouponsPage]");
                Tap(phone, "Vuelve y gana");
                phone.WaitFor("Fecha de vencimiento");
                Tap(phone, "Fecha de vencimiento");
                var alert = phone.WaitFor("ALERTA");
                // The expected date is built from today's date in dd/MM/yyyy, so the check holds
                // on any day the test runs.
                Assert.Contains("Este cupón vence el " + DateTime.Today.AddDays(5).ToString("dd/MM/yyyy"), alert);
            }
        }

        [Fact]
        public void PaymentsAppOpensItselfWhenInstalled()
        {
            // The extra arguments tell the phone which apps are installed; with the payments app
            // present, its scheme is opened instead of the store page.
            using (var phone = NewLoggedIn(null, "--apps", "melraniapagos"))
            {
                OpenMenuItem(phone, "App de pagos Melrania");
                phone.WaitForLine(">> abre melraniapagos://");
                Assert.DoesNotContain("tienda de aplicaciones", phone.Output);
            }
        }

        [Fact]
        public void AnonymousUserHasNoPersonalPromotionsNorAccountOptions()
        {
            using (var phone = server.NewPhone())
            {
                phone.WaitFor("[WelcomeMelraniaPage]");
                Tap(phone, "Comenzar");
                var hub = phone.WaitFor("[MainHubPage]");
                // An anonymous hub has no personal tab, and its menu has no account-only entries.
                Assert.DoesNotContain("Para ti", hub);
                phone.Send("menu");
                var menu = phone.WaitFor("Iniciar sesión");
                Assert.DoesNotContain("Mis cupones", menu);
                Assert.DoesNotContain("Clave de puntos", menu);
                Assert.DoesNotContain("Mis favoritos", menu);
            }
        }

        #endregion

        #region Helpers

        /// <summary>A phone past the welcome with user 1001 signed in, on the hub with its promotions.</summary>
        private PhoneDriver NewLoggedIn(string storage = null, params string[] extras)
        {
            // A null storage gets a fresh path, so a phone shares saved state with another only
            // when a test passes the same path on purpose.
            var phone = LoggedIn(server.StartPhone(storage ?? ServerFixture.NewStorage(), extras), expected: "Hola Laura");
            // Waiting for a general promotion makes sure the hub's list has loaded before the test
            // taps anything.
            phone.WaitFor("2x1 en café de origen");
            return phone;
        }

        private static void OpenMenuItem(PhoneDriver phone, string title)
        {
            phone.Send("menu");
            // Menu entries are matched with the "[item] " prefix, so the tap hits the entry itself
            // and not other text with the same words.
            phone.WaitFor("[item] " + title);
            Tap(phone, "[item] " + title);
        }

        private static void AddFavourite(PhoneDriver phone, string title, string reminderAnswer)
        {
            Tap(phone, title);
            phone.WaitFor("[PromotionDetailsPage]");
            Tap(phone, "Agregar a mis favoritos");
            phone.WaitFor("ALERTA: Agregar recordatorio");
            // The reminder answer decides whether a calendar reminder is created; with either
            // answer, the favourite switch must turn on.
            phone.Send(reminderAnswer);
            phone.WaitFor("[switch] sí");
            phone.Send("back");
            phone.WaitFor("[MainHubPage]");
        }

        /// <summary>The id of the calendar reminder the phone reported for the title.</summary>
        private static string ReminderId(PhoneDriver phone, string title)
        {
            var line = phone.WaitForLine("\"" + title + "\"");
            // The output line holds "recordatorio <id> " followed by the quoted title, and the id
            // is the run of non-space characters after that word; with no match, the empty group
            // value is returned.
            return Regex.Match(line, @"recordatorio (\S+) ").Groups[1].Value;
        }

        #endregion
    }
}

/*
 * Drives the app through its phone driver and checks the text screens of the collectibles, the
 * notification list, the notification settings, delivery and customer service. Every test in the
 * class shares one ServerFixture, and the "app" collection keeps these tests from running
 * alongside the other classes' tests. Most tests take a fresh phone from NewPhone. The settings
 * test instead starts three phones in a row on one storage folder, so it can check what survives a
 * restart. Toggle and Save rely on the settings page's layout, where each switch is listed one
 * position after its label.
 */
using DalviDex.Phone;
using Xunit;
using static DalviDex.Tests.PhoneSteps;

namespace DalviDex.Tests
{
    /// <summary>
    /// Collectibles, the notifications and their settings, delivery and customer service. Laura
    /// (1001) has 12.500 points, 7 stickers of the fauna album and 3 of the tableware one.
    /// </summary>
    [Collection("app")]
    public class ServicesTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// xUnit creates this fixture once for the class and passes the same instance to every test
        /// constructor.
        /// </summary>
        private readonly ServerFixture server;

        public ServicesTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void CollectiblesShowTheCardsByPageAndTheProducts()
        {
            // LoggedIn signs in and waits for the greeting. Disposing the driver at the end of the
            // using ends this phone.
            using (var phone = LoggedIn(server.NewPhone(), expected: "Hola Laura"))
            {
                // OpenFromMenu returns the screen once its expected text shows. Waiting for the
                // tableware campaign means both campaigns are listed before the fauna one is
                // checked.
                string list = OpenFromMenu(phone, "Coleccionables | ", "Vajilla de cerámica");
                Assert.Contains("Álbum de fauna colombiana", list);

                // Waiting for sticker 10 makes sure the whole page is drawn. With 7 collected,
                // sticker 7 reads collected and sticker 8 pending.
                string cards = Tap(phone, "Álbum de fauna colombiana", "Sticker 10: pendiente");
                Assert.Contains("Stickers coleccionados: 7", cards);
                Assert.Contains("Sticker 7: coleccionado", cards);
                Assert.Contains("Sticker 8: pendiente", cards);
                // This campaign has no extra-information link, unlike the tableware one checked at
                // the end.
                Assert.DoesNotContain("Más información", cards);

                string products = Tap(phone, "Ver productos", "Libro de aves de Colombia");
                Assert.Contains("Peluche de oso de anteojos", products);
                // The detail page is only asserted on once its sticker requirement has appeared.
                string detail = Tap(phone, "Rompecabezas del cóndor", "Stickers: 5");
                Assert.Contains("[CollectibleProductDetailPage]", detail);
                Assert.Contains("Puntos: 800", detail);
                // Five stickers and 800 points needed, seven and 12.500 held.
                Assert.Contains("¡Ya puedes redimir este producto!", detail);
                // Each back is followed by a wait for the previous page's marker, so the next Find
                // and tap act on that page and not on the one being left.
                phone.Send("back");
                phone.WaitFor("[CollectibleDetailPage]");
                // Ten stickers needed, seven collected.
                Assert.Contains("Aún no puedes redimir este producto", Tap(phone, "Peluche de oso de anteojos", "Stickers: 10"));
                phone.Send("back");
                phone.WaitFor("[CollectibleDetailPage]");
                // These two backs unwind the products list and then the cards page, back to the
                // campaign list.
                phone.Send("back");
                phone.WaitFor("[CollectibleCardsPage]");
                phone.Send("back");
                phone.WaitFor("[CollectiblesPage]");

                // The tableware campaign has its own link, five stickers a page.
                Assert.Contains("Sticker 5: pendiente", Tap(phone, "Vajilla de cerámica", "Stickers coleccionados: 3"));
                // Find gives the numbered position of the text on the current screen, which is
                // what the tap command addresses.
                phone.Send("tap " + phone.Find("Más información"));
                // WaitForLine reads the driver's output log, where links the app opens are
                // reported on lines starting with ">>".
                phone.WaitForLine(">> abre https://mundomelrania.example/coleccionables/vajilla");
            }
        }

        [Fact]
        public void NotificationsListOpensTheOneTapped()
        {
            using (var phone = LoggedIn(server.NewPhone(), expected: "Hola Laura"))
            {
                // Waiting for the points notice confirms that the list has loaded from the server.
                string list = OpenFromMenu(phone, "Notificaciones | ", "Laura, tienes 1.500 puntos que vencen pronto.");
                Assert.Contains("Participa por un carro último modelo con tus puntos.", list);
                // Expired notifications are not listed.
                Assert.DoesNotContain("La temporada escolar terminó.", list);

                // Tapping a promotion notification leads to the promotion detail page, not to a
                // notification page.
                string detail = Tap(phone, "¡Llegó el 2x1 en café de origen!", "[PromotionDetailsPage]");
                Assert.Contains("2x1 en café de origen", detail);
            }
        }

        [Fact]
        public void NotificationSettingsAreKeptOnTheServerAndAcrossARestart()
        {
            // A fresh storage folder reused by all three phones below, so each start finds what
            // the previous one saved.
            string storage = ServerFixture.NewStorage();
            using (var phone = LoggedIn(server.StartPhone(storage), expected: "Hola Laura"))
            {
                // The settings page must be open before Toggle can find its labels.
                OpenSettings(phone);
                // A category off, then notifications off.
                Toggle(phone, "Eventos", "Eventos\n 10.   [switch] no");
                // The category change is saved on its own, before notifications as a whole are
                // turned off.
                Save(phone);
                // Right after the toggle the switch reads no, but the label still says Activadas
                // until the save.
                Toggle(phone, "Recibir notificaciones", "[switch] no\n  3. [label] Activadas");
                // Save returns the page after the confirmation is answered, by which time the
                // label has changed.
                Assert.Contains("Desactivadas", Save(phone));
                // Turning notifications off is reported in the output log as the registration
                // being removed.
                Assert.Contains(">> notificaciones: registro eliminado", phone.Output);
            }

            using (var phone = server.StartPhone(storage))
            {
                // No sign-in step is needed: the session kept in storage opens the hub directly,
                // allowing a longer wait for the start.
                phone.WaitFor("[MainHubPage]", 60000);
                string settings = OpenSettings(phone);
                // The switch and its label read back as off after the restart.
                Assert.Contains("Recibir notificaciones\n  2. [switch] no\n  3. [label] Desactivadas", settings);

                // On again: nothing chosen is kept, so every category is on; one is turned off.
                Toggle(phone, "Recibir notificaciones", "Sorteos\n 12.   [switch] sí");
                // Promotions is among the categories switched back on, which confirms the earlier
                // choices were not restored.
                Assert.Contains("Promociones\n  6.   [switch] sí", phone.Screen);
                // Switching this category off gives the third start a saved choice to read back.
                Toggle(phone, "Puntos y redenciones", "Puntos y redenciones\n  8.   [switch] no");
                Assert.Contains("Activadas", Save(phone));
            }

            // A third start on the same storage checks that the last save is the one kept.
            using (var phone = server.StartPhone(storage))
            {
                phone.WaitFor("[MainHubPage]", 60000);
                string settings = OpenSettings(phone);
                // Notifications read back as on.
                Assert.Contains("[switch] sí\n  3. [label] Activadas", settings);
                Assert.Contains("Promociones\n  6.   [switch] sí", settings);
                // The single category turned off stays off, while the others checked here stay on.
                Assert.Contains("Puntos y redenciones\n  8.   [switch] no", settings);
                Assert.Contains("Sorteos\n 12.   [switch] sí", settings);
            }
        }

        [Fact]
        public void DeliveryCallsTheCitysLineAndOpensTheShops()
        {
            // Anonymous enters the app without signing in.
            using (var phone = Anonymous(server.NewPhone()))
            {
                OpenFromMenu(phone, "Domicilios | ", "[DeliveryInfoMelraniaPage]");
                // No city chosen yet: no call.
                Assert.Contains("Llamar (inactivo)", phone.Screen);
                // pick sets the picker at the found position to option 2, and the wait confirms
                // that it shows Bogotá.
                phone.Send("pick " + phone.Find("Ciudad:") + " 2");
                phone.WaitFor("\"Bogotá\"");

                // The confirmation shows the chosen city's number.
                Tap(phone, "[button] Llamar", "6014857000 ¿Deseas realizar la llamada?");
                // Cancelling returns to the page, and the output log confirms that no call was
                // placed.
                phone.Send("Cancelar");
                phone.WaitFor("[DeliveryInfoMelraniaPage]");
                Assert.DoesNotContain(">> llamada", phone.Output);
                // The second attempt is confirmed, and only then does a call line appear in the
                // log.
                Tap(phone, "[button] Llamar", "ALERTA");
                phone.Send("Llamar");
                phone.WaitFor("[DeliveryInfoMelraniaPage]");
                phone.WaitForLine(">> llamada a 6014857000");

                // The online-shop button opens the city's delivery page as a link.
                phone.Send("tap " + phone.Find("Ir a la tienda en línea"));
                phone.WaitForLine(">> abre https://www.melrania.com.co/domicilios");
                // The shopping app is not installed: its store page opens.
                phone.Send("tap " + phone.Find("Abrir la aplicación de compras"));
                phone.WaitForLine(">> abre https://mundomelrania.example/compras/android");
            }

            // With the shopping app passed through --apps, the same button opens the app's own
            // scheme instead of its store page.
            using (var phone = Anonymous(server.NewPhone("--apps", "mundomelraniacompras")))
            {
                OpenFromMenu(phone, "Domicilios | ", "[DeliveryInfoMelraniaPage]");
                phone.Send("tap " + phone.Find("Abrir la aplicación de compras"));
                phone.WaitForLine(">> abre mundomelraniacompras://");
            }
        }

        [Fact]
        public void CustomerServiceCallsTheCallCentreAndOpensTheSurvey()
        {
            using (var phone = Anonymous(server.NewPhone()))
            {
                OpenFromMenu(phone, "Servicio al cliente | ", "[ServiceClientPage]");
                // The call button asks first through an alert that names the service.
                Tap(phone, "Llamar a servicio al cliente", "ALERTA: Servicio al cliente");
                // Answering Llamar places the call, which the log then reports with the
                // call-centre number.
                phone.Send("Llamar");
                phone.WaitFor("[ServiceClientPage]");
                phone.WaitForLine(">> llamada a 018000512345");

                // The survey button opens its page as a link.
                phone.Send("tap " + phone.Find("Encuesta de satisfacción"));
                phone.WaitForLine(">> abre https://mundomelrania.example/encuesta");
            }
        }

        #region Helpers

        /// <summary>
        /// Waiting for Sorteos followed by a line break makes sure the screen has been drawn past
        /// that label, with the switch line listed after it.
        /// </summary>
        private static string OpenSettings(PhoneDriver phone)
        {
            return OpenFromMenu(phone, "Configurar notificaciones | ", "Sorteos\n");
        }

        /// <summary>
        /// The switch is listed right after its label, so the label's position plus one addresses
        /// it. The expected text is the switch's state after the toggle.
        /// </summary>
        private static void Toggle(PhoneDriver phone, string label, string expected)
        {
            phone.Send("toggle " + (phone.Find(label) + 1));
            phone.WaitFor(expected);
        }

        /// <summary>Saves, answers the message and returns the settings page as it is then.</summary>
        private static string Save(PhoneDriver phone)
        {
            // Waits for the confirmation message the save shows.
            Tap(phone, "[button] Guardar", "Guardamos tus preferencias de notificaciones.");
            // Sending 1 answers the message, as for the other alerts in these tests.
            phone.Send("1");
            // Returns the settings page once it is back on screen after the message.
            return phone.WaitFor("[NotificationsSettingsPage]");
        }

        #endregion
    }
}

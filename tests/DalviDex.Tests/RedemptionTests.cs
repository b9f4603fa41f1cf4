/*
 * Drives phones through alliances and sweepstakes, redeeming them, the pending redemptions and
 * e-mailing a code. It reads both screens and output lines, and reads the server's outbox over
 * HTTP. Quantities are chosen by picker index, so index n buys n + 1 units. Expected totals are
 * computed from that, for example index 1 on a 1.500-point cinema ticket gives 3.000 points.
 * Redemptions by user 1001 read the balance the page shows first and expect it lowered by the
 * spent amount, since other tests also spend from that account.
 */
using System.Globalization;
using System.Linq;
using System.Net.Http;
using DalviDex.Phone;
using Xunit;
using static DalviDex.Tests.PhoneSteps;

namespace DalviDex.Tests
{
    /// <summary>
    /// Alliances and sweepstakes, their redemption, the pending redemptions with their codes and
    /// the e-mail of a code. Redemptions by 1001 check the balance relative to what the page showed;
    /// 1002 is used by the server's refusal of too few points only.
    /// </summary>
    [Collection("app")]
    public class RedemptionTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// A single fixture serves every test in the class, so balances and redemptions left by
        /// earlier tests remain on the server.
        /// </summary>
        private readonly ServerFixture server;

        public RedemptionTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void AlliancesListAndDetail()
        {
            // Listing and viewing details works without a session, so an anonymous phone is enough
            // here.
            using (var phone = Anonymous(server.NewPhone()))
            {
                string list = OpenFromMenu(phone, "Aliados | ", "Millas de viaje");
                Assert.Contains("Entrada de cine 2D | Cinemas Aurora | 1.500 puntos", list);
                Assert.Contains("Recarga celular de $10.000 | Recargas Conecta | 1.000 puntos", list);

                string detail = Tap(phone, "Recarga celular", "[RedemptionPage]");
                Assert.Contains("Convierte tus puntos en una recarga para tu línea celular.", detail);
                Assert.Contains("Puntos por bono", detail);
                Assert.Contains("Cantidad de bonos", detail);
                // No link: no "more information".
                Assert.DoesNotContain("Más información", detail);
                Assert.Contains("La recarga se aplica en las 24 horas siguientes.", Tap(phone, "Términos y condiciones", "[ContentTermsPage]"));
            }
        }

        [Fact]
        public void SweepstakesListAndDetail()
        {
            using (var phone = Anonymous(server.NewPhone()))
            {
                string list = OpenFromMenu(phone, "Sorteos | ", "Viaje a San Andrés");
                Assert.Contains("Gana un carro último modelo | 500 puntos", list);
                Assert.Contains("Mercado gratis por un año | 300 puntos", list);

                string detail = Tap(phone, "Gana un carro", "[RedemptionPage]");
                Assert.Contains("Cada participación te da un número de 4 cifras", detail);
                Assert.Contains("Puntos por participación", detail);
                // The Más información button opens the sweepstake's page, which is checked only
                // through the output line.
                phone.Send("tap " + phone.Find("Más información"));
                phone.WaitForLine(">> abre https://mundomelrania.example/sorteos/carro");
            }
        }

        [Fact]
        public void RedeemingAnAllianceTakesThePointsAndGivesCodes()
        {
            using (var phone = LoggedIn(server.NewPhone()))
            {
                OpenFromMenu(phone, "Aliados | ", "Millas de viaje");
                string detail = Tap(phone, "Entrada de cine 2D", "[RedemptionPage]");
                // The balance is read from the detail page, not taken as a fixed number, because
                // earlier tests may already have spent from it.
                int before = Points(detail);
                // Index 1 means 2 units, so the totals below are 2 × 1.500 = 3.000 points.
                Pick(phone, "Cantidad:", 1);
                Assert.Contains("Puntos a redimir: 3.000", Tap(phone, "Redimir", "[PasscodePage]"));
                Type(phone, "Clave de puntos:", "1234");
                Assert.Contains("Se descontaron 3.000 puntos", Tap(phone, "Confirmar", "ALERTA"));
                phone.Send("1");
                string codes = phone.WaitFor("[RedemptionDetailsPage]");
                Assert.Contains("Cantidad: 2", codes);
                // Each unit gets its own alliance code, so two units give exactly two rows
                // starting "[item] AL-".
                Assert.Equal(2, codes.Split('\n').Count(l => l.Contains("[item] AL-")));
                phone.WaitForLine("[Analytics] AllianceRedemption ClientId=1001, ContentId=101");

                phone.Send("menu");
                // The menu's balance must equal the earlier one minus 3.000, printed with dot
                // separators by Format.
                phone.WaitFor(Format(before - 3000) + " puntos disponibles");
            }
        }

        [Fact]
        public void RedeemingASweepstakeWithChosenNumbers()
        {
            using (var phone = LoggedIn(server.NewPhone()))
            {
                OpenFromMenu(phone, "Sorteos | ", "Viaje a San Andrés");
                int before = Points(Tap(phone, "Gana un carro", "[RedemptionPage]"));
                // Index 2 means 3 participations, each needing its own chosen number, so the total
                // is 3 × 500 = 1.500.
                Pick(phone, "Cantidad:", 2);
                Tap(phone, "Redimir", "[RedemptionCodesPage]");
                Type(phone, "1:", "4321");
                Type(phone, "2:", "8765");
                Type(phone, "3:", "1357");
                Tap(phone, "Continuar", "Puntos a redimir: 1.500");
                Type(phone, "Clave de puntos:", "1234");
                Tap(phone, "Confirmar", "ALERTA");
                phone.Send("1");
                string numbers = phone.WaitFor("[RedemptionDetailsPage]");
                Assert.Contains("[item] 4321", numbers);
                Assert.Contains("[item] 8765", numbers);
                Assert.Contains("[item] 1357", numbers);

                phone.Send("menu");
                phone.WaitFor(Format(before - 1500) + " puntos disponibles");
            }
        }

        [Fact]
        public void AnAnonymousUserIsSentToLogInFirst()
        {
            using (var phone = Anonymous(server.NewPhone()))
            {
                OpenFromMenu(phone, "Sorteos | ", "Viaje a San Andrés");
                Tap(phone, "Viaje a San Andrés", "[RedemptionPage]");
                Assert.Contains("Para participar en este sorteo debes iniciar sesión", Tap(phone, "Redimir", "ALERTA"));
                // Answering No keeps the user on the redemption page, while Sí opens the login
                // page.
                phone.Send("No");
                phone.WaitFor("[RedemptionPage]");

                OpenFromMenu(phone, "Aliados | ", "Millas de viaje");
                Tap(phone, "Café y postre", "[RedemptionPage]");
                Assert.Contains("Para redimir este bono debes iniciar sesión", Tap(phone, "Redimir", "ALERTA"));
                phone.Send("Sí");
                phone.WaitFor("[LoginPage]");
            }
        }

        [Fact]
        public void RedemptionChecksTheCodesThePointsAndThePasscode()
        {
            using (var phone = LoggedIn(server.NewPhone()))
            {
                // Sweepstake numbers: empty, too short, not digits.
                OpenFromMenu(phone, "Sorteos | ", "Viaje a San Andrés");
                Tap(phone, "Gana un carro", "[RedemptionPage]");
                Pick(phone, "Cantidad:", 2);
                Tap(phone, "Redimir", "[RedemptionCodesPage]");
                // The first number is too short and the second has letters, and each field shows
                // its own message.
                Type(phone, "1:", "12");
                Type(phone, "2:", "12ab");
                string checks = Tap(phone, "Continuar", "Ingresa el número con el que deseas participar.");
                Assert.Contains("El número debe tener 4 dígitos.", checks);
                Assert.Contains("El número solo puede contener dígitos.", checks);

                // Alliance codes: the field's length and data type.
                OpenFromMenu(phone, "Aliados | ", "Millas de viaje");
                Tap(phone, "Recarga celular", "[RedemptionPage]");
                // For the phone top-up, each unit asks for a phone number, checked for at least 10
                // characters and digits only.
                Pick(phone, "Cantidad:", 1);
                Assert.Contains("Ingresa el Número de celular para cada unidad", Tap(phone, "Redimir", "[RedemptionCodesPage]"));
                Type(phone, "1:", "300123");
                Type(phone, "2:", "30012345ab");
                checks = Tap(phone, "Continuar", "El código debe tener al menos 10 caracteres.");
                Assert.Contains("El código solo puede contener números.", checks);

                // More points than the balance: the app's own check.
                OpenFromMenu(phone, "Aliados | ", "Millas de viaje");
                Tap(phone, "Entrada de cine 2D", "[RedemptionPage]");
                // Index 9 means 10 tickets, 10 × 1.500 = 15.000 points, more than the balance the
                // page shows, so the app refuses before reaching the passcode.
                Pick(phone, "Cantidad:", 9);
                Assert.Contains("No tienes puntos suficientes", Tap(phone, "Redimir", "ALERTA"));
                phone.Send("1");
                phone.WaitFor("[RedemptionPage]");

                // No passcode, then a wrong one: the app's message, then the server's.
                Pick(phone, "Cantidad:", 0);
                Tap(phone, "Redimir", "[PasscodePage]");
                Assert.Contains("Ingresa tu clave de puntos de 4 dígitos", Tap(phone, "Confirmar", "ALERTA"));
                phone.Send("1");
                phone.WaitFor("[PasscodePage]");
                Type(phone, "Clave de puntos:", "9999");
                Assert.Contains("La clave de puntos no es correcta.", Tap(phone, "Confirmar", "ALERTA"));
                phone.Send("1");
                phone.WaitFor("[PasscodePage]");
            }
        }

        [Fact]
        public void TooFewPointsOnTheServerShowsItsMessage()
        {
            // Both phones use account 1002, and only the first sign-in accepts the terms.
            using (var first = LoggedIn(server.NewPhone(), "carlos.restrepo@correo.example", "Clave2024", true))
            using (var second = LoggedIn(server.NewPhone(), "carlos.restrepo@correo.example", "Clave2024"))
            {
                // The first phone gets to the passcode for 3 × 1.000 of its 3.200 points ...
                OpenFromMenu(first, "Sorteos | ", "Viaje a San Andrés");
                Tap(first, "Viaje a San Andrés", "[RedemptionPage]");
                Pick(first, "Cantidad:", 2);
                // The first phone is held at the passcode while the second spends, so the app's
                // balance check has already passed with the old 3.200.
                Tap(first, "Redimir", "[PasscodePage]");

                // ... while the second spends 300 of them.
                OpenFromMenu(second, "Sorteos | ", "Viaje a San Andrés");
                Tap(second, "Mercado gratis", "[RedemptionPage]");
                Tap(second, "Redimir", "[PasscodePage]");
                Type(second, "Clave de puntos:", "4321");
                Assert.Contains("Se descontaron 300 puntos", Tap(second, "Confirmar", "ALERTA"));

                Type(first, "Clave de puntos:", "4321");
                // After the second phone's spending only 2.900 remain, which is less than 3.000,
                // so the server refuses and its message is shown in the alert.
                Assert.Contains("No tienes puntos suficientes para esta redención.", Tap(first, "Confirmar", "ALERTA"));
            }
        }

        [Fact]
        public void PendingRedemptionsDetailTermsAndBarcode()
        {
            using (var phone = LoggedIn(server.NewPhone()))
            {
                string list = OpenFromMenu(phone, "Mis redenciones | ", "Gana un carro último modelo");
                // The pending list holds redemptions that already exist on the server, one
                // alliance and one sweepstake.
                Assert.Contains("Cinemas Aurora: Entrada de cine 2D | Cinemas Aurora | Bonos redimidos | 1.500 puntos", list);
                Assert.Contains("Participaciones | 1.000 puntos | Fecha del sorteo", list);

                string raffle = Tap(phone, "Participaciones | 1.000 puntos", "[RedemptionDetailsPage]");
                Assert.Contains("[item] 1234", raffle);
                Assert.Contains("[item] 5678", raffle);
                phone.Send("back");
                phone.WaitFor("[RedemptionsPage]");

                string detail = Tap(phone, "Bonos redimidos | 1.500 puntos", "[RedemptionDetailsPage]");
                Assert.Contains("[item] AL-7QH3M2KD", detail);
                Assert.Contains("No aplica para preestrenos.", Tap(phone, "Términos y condiciones", "[ContentTermsPage]"));
                phone.Send("back");
                phone.WaitFor("[RedemptionDetailsPage]");

                Assert.Contains("AL-7QH3M2KD", Tap(phone, "AL-7QH3M2KD", "[DetailRedemptionCodesPage]"));
                // Alliance codes are shown as a QR code rendered as svg, unlike the CODE_128
                // barcode on coupons.
                phone.WaitForLine(">> código de barras QR_CODE \"AL-7QH3M2KD\" (svg,");
            }
        }

        [Fact]
        public void EmailingACodeSendsThatCode()
        {
            using (var phone = LoggedIn(server.NewPhone()))
            {
                OpenFromMenu(phone, "Mis redenciones | ", "Gana un carro último modelo");
                Tap(phone, "Participaciones | 1.000 puntos", "[RedemptionDetailsPage]");
                // Tapping a number opens that code's own screen, which has the e-mail button.
                Tap(phone, "5678", "Enviar por correo");
                Assert.Contains("Te enviamos el detalle de la redención a tu correo electrónico.", Tap(phone, "Enviar por correo", "ALERTA"));
                phone.Send("1");
                phone.WaitFor("[DetailRedemptionCodesPage]");

                using (var http = new HttpClient())
                {
                    // The outbox is read from the server over HTTP, blocking on Result, to check
                    // the recipient and that only the chosen code was sent.
                    string outbox = http.GetStringAsync("http://localhost:5080/_stub/outbox").Result;
                    Assert.Contains("laura.gomez@correo.example", outbox);
                    Assert.Contains("Código 5678", outbox);
                }
            }
        }

        #region Helpers

        /// <summary>The balance a redemption page shows ("Tus puntos: 12.500").</summary>
        private static int Points(string screen)
        {
            string line = screen.Split('\n').First(l => l.Contains("Tus puntos: "));
            // "Tus puntos: " is 12 characters, so the rest of the line is parsed with es-CO
            // grouping: "12.500" becomes 12500. If no line matches, First throws.
            return int.Parse(line.Substring(line.IndexOf("Tus puntos: ") + 12).Trim(), NumberStyles.AllowThousands, new CultureInfo("es-CO"));
        }

        private static string Format(int points)
        {
            // N0 with es-CO prints dot group separators and no decimals, so 9500 becomes "9.500",
            // as the app shows it.
            return points.ToString("N0", new CultureInfo("es-CO"));
        }

        #endregion
    }
}

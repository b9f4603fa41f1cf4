/*
 * Drives signed-in phones through the points screens and checks their text against the server's
 * data: the balance and its refresh, monthly movements with a movement's detail, the points
 * catalog with its detail and terms, and the transfer help. Each test takes a fresh phone from the
 * class's shared ServerFixture. It moves through the screens with the PhoneSteps helpers, which
 * tap and then wait for the expected text before the next step. Amounts are compared as the app
 * prints them, with a dot as the thousands separator.
 */
using DalviDex.Phone;
using Xunit;
using static DalviDex.Tests.PhoneSteps;

namespace DalviDex.Tests
{
    /// <summary>
    /// The points balance and its refresh, the movements by month, the points catalog and the point
    /// transfers page. Only the refresh test spends points, with 1002; the others read 1001.
    /// </summary>
    [Collection("app")]
    public class PointsTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// A single fixture serves every test in the class: xUnit creates it before the first test
        /// and disposes it after the last.
        /// </summary>
        private readonly ServerFixture server;

        public PointsTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void PointsBalanceShowsAndRefreshes()
        {
            // Both phones sign in to account 1002, but only the first passes terms: true, so only
            // its sign-in goes through the terms page.
            using (var first = LoggedIn(server.NewPhone(), "carlos.restrepo@correo.example", "Clave2024", true))
            using (var second = LoggedIn(server.NewPhone(), "carlos.restrepo@correo.example", "Clave2024"))
            {
                string points = Tap(first, "Mis puntos", "[PointsMenuPage]");
                Assert.Contains("3.200 puntos disponibles", points);
                Assert.Contains("Actualizado el ", points);

                // Another phone of the same client spends 300 points.
                OpenFromMenu(second, "Sorteos | ", "Viaje a San Andrés");
                Tap(second, "Mercado gratis", "[RedemptionPage]");
                Tap(second, "Redimir", "[PasscodePage]");
                Type(second, "Clave de puntos:", "4321");
                Tap(second, "Confirmar", "Se descontaron 300 puntos");

                // The first phone still shows 3.200 because the other phone's spending does not
                // reach it on its own; only tapping the refresh reloads the balance, giving 3.200
                // − 300 = 2.900.
                Assert.Contains("3.200 puntos disponibles", first.Screen);
                Tap(first, "Actualizar puntos", "2.900 puntos disponibles");
            }
        }

        [Fact]
        public void MovementsByMonthAndTheirDetail()
        {
            using (var phone = LoggedIn(server.NewPhone()))
            {
                Tap(phone, "Mis puntos", "[PointsMenuPage]");
                string month = Tap(phone, "Movimientos | ", "Compra con puntos dobles");
                Assert.Contains("Melrania Andino | Compra | 320 puntos", month);
                Assert.Contains("Puntos disponibles: 12.500", month);

                // The month picker gets a raw pick command, and the wait is for a row of the newly
                // chosen month rather than for the picker's own text.
                phone.Send("pick " + phone.Find("Mes:") + " 1");
                string previous = phone.WaitFor("Entrada de cine 2D | -1.500 puntos");
                Assert.Contains("Melrania Andino | Compra | 540 puntos", previous);
                Assert.DoesNotContain("Compra con puntos dobles", previous);

                phone.Send("pick " + phone.Find("Mes:") + " 3");
                phone.WaitFor("Compra | 880 puntos");
                string detail = Tap(phone, "Compra | 880 puntos", "Detalle del movimiento");
                Assert.Contains("Puntos: 880", detail);
                Assert.Contains("Puntos extra: 200", detail);
                // The detail is dismissed with Cerrar, and the points page reached afterwards must
                // no longer carry the detail text.
                Assert.DoesNotContain("Detalle del movimiento", Tap(phone, "Cerrar", "[PointsPage]"));
            }
        }

        [Fact]
        public void AMonthWithoutMovementsShowsTheServersMessageAndClearsTheList()
        {
            using (var phone = LoggedIn(server.NewPhone()))
            {
                Tap(phone, "Mis puntos", "[PointsMenuPage]");
                Tap(phone, "Movimientos | ", "Compra con puntos dobles");
                // Index 8 is a month with no movements, so the server's message comes back in an
                // alert, which is then dismissed with 1.
                phone.Send("pick " + phone.Find("Mes:") + " 8");
                Assert.Contains("No tienes movimientos de puntos en este mes.", phone.WaitFor("ALERTA"));
                phone.Send("1");
                // Once the alert is gone the list must be empty, with no [item] rows left over
                // from the month shown before.
                Assert.DoesNotContain("[item]", phone.WaitFor("[PointsPage]"));
            }
        }

        [Fact]
        public void PointsCatalogAndAProductsDetail()
        {
            using (var phone = LoggedIn(server.NewPhone()))
            {
                string catalog = OpenFromMenu(phone, "Catálogo de puntos | ", "Bono de mercado");
                Assert.Contains("Tus puntos: 12.500", catalog);
                Assert.Contains("Licuadora de 10 velocidades | Marca Hogar Melrania | 9.000 puntos", catalog);

                string detail = Tap(phone, "Termo de acero", "[PointsCatalogDetailPage]");
                Assert.Contains("Mantiene tus bebidas frías o calientes por 12 horas.", detail);
                Assert.Contains("2.500 puntos", detail);
                Assert.DoesNotContain("Más información", detail);
                Assert.Contains("Colores sujetos a disponibilidad.", Tap(phone, "Términos y condiciones", "[ContentTermsPage]"));

                // Each back is waited for, so the next tap looks for its element on the screen it
                // belongs to.
                phone.Send("back");
                phone.WaitFor("[PointsCatalogDetailPage]");
                phone.Send("back");
                phone.WaitFor("[PointsCatalogPage]");
                Tap(phone, "Bono de mercado", "Bono redimible en todas las tiendas Melrania.");
                Tap(phone, "Más información", "[PointsCatalogDetailPage]");
                // WaitForLine reads the phone's output rather than its screen, because opening the
                // link is reported as an output line.
                phone.WaitForLine(">> abre https://mundomelrania.example/catalogo/bono");
            }
        }

        [Fact]
        public void PointTransfersPageShowsItsHelp()
        {
            using (var phone = LoggedIn(server.NewPhone()))
            {
                Tap(phone, "Mis puntos", "[PointsMenuPage]");
                string page = Tap(phone, "Transferir puntos", "[PointTransfersPage]");
                Assert.Contains("Necesitas su número de documento y tu clave de puntos.", page);

                // Each help button raises an alert, and dismissing it with 1 must bring back the
                // transfers page before the next tap.
                Assert.Contains("Necesitas su número de documento", Tap(phone, "¿Cómo transferir puntos?", "ALERTA"));
                phone.Send("1");
                phone.WaitFor("[PointTransfersPage]");
                Assert.Contains("La clave de puntos es el código de 4 dígitos", Tap(phone, "¿Qué es la clave de puntos?", "ALERTA"));
                phone.Send("1");
                phone.WaitFor("[PointTransfersPage]");
            }
        }
    }
}

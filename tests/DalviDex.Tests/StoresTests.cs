/*
 * Tests the stores screens: the stores near the phone and a store's detail, searches by city or by
 * service narrowed by a distance, searches refused for missing input, and navigation with Waze or
 * its store listing. OpenStores enters anonymously and waits for a store near the phone's
 * position, so every test starts on a loaded list. A phone started through StartProcess has no
 * position, and it is asked for a city instead. Searches start from a two-kilometre radius, and
 * typing a number into the page's entry widens it and shows more stores.
 */
using DalviDex.Phone;
using Xunit;
using static DalviDex.Tests.PhoneSteps;

namespace DalviDex.Tests
{
    /// <summary>
    /// The store jobs: stores near the phone (at 4.6761,-74.0483, Bogotá) and a store's detail, the
    /// search by city or by service narrowed by distance, and going to a store with Waze.
    /// </summary>
    [Collection("app")]
    public class StoresTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// One fixture shared by every test in the class.
        /// </summary>
        private readonly ServerFixture server;

        public StoresTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void StoresNearThePhoneOpenTheirDetail()
        {
            using (var phone = OpenStores(server.NewPhone()))
            {
                // Only stores near the phone are listed. The Medellín store must be absent.
                Assert.Contains("Melrania Chapinero | Calle 60 # 9-20", phone.Screen);
                Assert.Contains("Melrania Suba", phone.Screen);
                Assert.DoesNotContain("Laureles", phone.Screen);

                // The detail page shows the store's phone and its services.
                string detail = Tap(phone, "Melrania Chapinero", "[StoreDetailPage]");
                Assert.Contains("Teléfono: 6015550102", detail);
                Assert.Contains("Cajero automático", detail);
                Assert.Contains("Domicilios", detail);
            }

            // No position: the stores of the city chosen when asked, then of the signed-in user's city.
            using (var phone = Anonymous(PhoneDriver.StartProcess("--storage", ServerFixture.NewStorage())))
            {
                // With no position, the stores entry opens the location settings first.
                OpenFromMenu(phone, "Tiendas | ", "[LocationSettingsPage]");
                // Option 1 of the city picker is Medellín, as the wait confirms.
                Pick(phone, "Selecciona tu ciudad:", 1, "\"Medellín\"");
                // Saving the city lists that city's stores, and none from Bogotá.
                string medellin = Tap(phone, "Guardar", "Melrania Laureles");
                Assert.Contains("[SearchStoresPage]", medellin);
                Assert.DoesNotContain("Chapinero", medellin);

                Login(phone, "laura.gomez@correo.example", "Melrania123", "Hola Laura");
                // After signing in, the stores page shows the user's city instead of the city
                // chosen before.
                string bogota = OpenFromMenu(phone, "Tiendas | ", "Melrania Chapinero");
                Assert.DoesNotContain("Laureles", bogota);
                Assert.Contains("Teléfono: 6015550102", Tap(phone, "Melrania Chapinero", "[StoreDetailPage]"));
            }
        }

        [Fact]
        public void SearchByCityIsNarrowedByTheDistanceFromTheCity()
        {
            using (var phone = OpenStores(server.NewPhone()))
            {
                // Pick sets the search type to city, the first option.
                Pick(phone, "Buscar por:", 0, "\"Ciudad\"");
                Pick(phone, "Ciudad:", 1, "\"Medellín\"");
                // Two kilometres from the centre of Medellín: Laureles only.
                string result = Tap(phone, "[button] Buscar", "Melrania Laureles | Circular 1 # 70-01");
                Assert.Contains("[SearchStoresResultPage]", result);
                Assert.DoesNotContain("El Poblado", result);

                // Typing 5 into the first entry widens the radius, which brings in El Poblado
                // while keeping Laureles.
                phone.Send("type " + phone.Find("[entry]") + " 5");
                result = phone.WaitFor("Melrania El Poblado");
                Assert.Contains("Melrania Laureles", result);
            }
        }

        [Fact]
        public void SearchByServiceIsMeasuredFromThePhone()
        {
            using (var phone = OpenStores(server.NewPhone()))
            {
                Pick(phone, "Buscar por:", 1, "\"Servicio\"");
                // The service is typed, and the wait confirms the field took it.
                phone.Send("type " + phone.Find("Servicio:") + " Droguería");
                phone.WaitFor("\"Droguería\"");
                // A pharmacy within two kilometres of the phone: Andino (Chapinero has none).
                string result = Tap(phone, "[button] Buscar", "Melrania Andino | Carrera 11 # 82-71 | 6015550101");
                Assert.DoesNotContain("Melrania Suba", result);
                Assert.DoesNotContain("Chapinero", result);

                // Ten kilometres from the phone adds the Suba store, but still no Medellín store.
                phone.Send("type " + phone.Find("[entry]") + " 10");
                result = phone.WaitFor("Melrania Suba");
                Assert.Contains("Melrania Andino", result);
                Assert.DoesNotContain("Laureles", result);
            }
        }

        [Fact]
        public void SearchWithoutServiceTypeOrCityIsRefused()
        {
            using (var phone = OpenStores(server.NewPhone()))
            {
                // No type chosen: the search fails with the general message, the app stays.
                Tap(phone, "[button] Buscar", "ALERTA");
                Assert.Contains("error inesperado", phone.Screen);
                // Dismissing the alert returns to the search page.
                phone.Send("1");
                phone.WaitFor("[SearchStoresPage]");

                // A service search needs the service.
                Pick(phone, "Buscar por:", 1, "\"Servicio\"");
                // This case is caught on the page itself with its own message, not with the
                // general alert.
                Tap(phone, "[button] Buscar", "Ingresa el servicio que buscas.");

                // A city search with no city chosen.
                Pick(phone, "Buscar por:", 0, "\"Ciudad\"");
                Tap(phone, "[button] Buscar", "ALERTA");
                Assert.Contains("error inesperado", phone.Screen);
                phone.Send("1");
                // After the alert the search page stays, and no result page is opened.
                Assert.DoesNotContain("[SearchStoresResultPage]", phone.WaitFor("[SearchStoresPage]"));
            }
        }

        [Fact]
        public void WazeNavigatesToTheStoresPosition()
        {
            // Waze is among the apps passed through --apps, so its deep link with the store's
            // position opens.
            using (var phone = OpenStores(server.NewPhone("--apps", "waze")))
            {
                Tap(phone, "Melrania Andino", "[StoreDetailPage]");
                phone.Send("tap " + phone.Find("Ir con Waze"));
                phone.WaitForLine(">> abre waze://?ll=4.6669,-74.053&navigate=yes");
            }
        }

        [Fact]
        public void WithoutWazeItsStoreListingOpens()
        {
            using (var phone = OpenStores(server.NewPhone()))
            {
                Tap(phone, "Melrania Andino", "[StoreDetailPage]");
                phone.Send("tap " + phone.Find("Ir con Waze"));
                // Without Waze, the app store listing opens and no Waze link is attempted.
                phone.WaitForLine(">> tienda de aplicaciones: https://play.google.com/store/apps/details?id=com.waze");
                Assert.DoesNotContain("waze://", phone.Output);
            }
        }

        #region Helpers

        /// <summary>
        /// Waits for a store near the phone, so the list has loaded. The phone is returned for use
        /// in a using statement.
        /// </summary>
        private static PhoneDriver OpenStores(PhoneDriver phone)
        {
            OpenFromMenu(Anonymous(phone), "Tiendas | ", "Melrania Andino");
            return phone;
        }

        #endregion
    }
}

using System.IO;
using System.Linq;
using System.Net.Http;
using DalviDex.Phone;
using Xunit;
using static DalviDex.Tests.PhoneSteps;

namespace DalviDex.Tests
{
    /// <summary>
    /// The account jobs: log in, password recovery, sign-up and terms, city, profile, log out.
    /// Each seeded user whose state a job changes on the server (1002 terms, 1003 city, 1004
    /// profile) is used by one test only.
    /// </summary>
    [Collection("app")]
    public class AccountTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// One server per class, shared by every test in it, so a seeded user whose server state a
        /// test changes must not be reused by another test.
        /// </summary>
        private readonly ServerFixture server;

        public AccountTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void LoginWithTheRightPasswordReachesTheHubWithPointsAndCity()
        {
            using (var phone = Anonymous(server.NewPhone()))
            {
                string hub = Login(phone, "laura.gomez@correo.example", "Melrania123", "[MainHubPage]");
                Assert.Contains("Hola Laura", hub);
                // 12.500 is the hub's Spanish thousands grouping of 12500 points.
                Assert.Contains("12.500 puntos disponibles", hub);
                phone.Send("menu");
                // The "Cerrar sesión" entry is the wait target because it appears in the menu only
                // once it is open with a user logged in.
                string menu = phone.WaitFor("Cerrar sesión");
                Assert.Contains("Ciudad: Bogotá", menu);
                Assert.Contains("Mis puntos", menu);
            }
        }

        [Fact]
        public void LoginShowsItsChecksAndTheServersRefusals()
        {
            using (var phone = Anonymous(server.NewPhone()))
            {
                OpenLogin(phone);
                Type(phone, "Correo electrónico:", "laura.gomez@correo.example");
                // No password: the button stays off.
                Assert.Contains("Ingresar (inactivo)", phone.Screen);

                // A wrong password: the server's message, and the page stays.
                Type(phone, "Contraseña:", "Equivocada1");
                Tap(phone, "Ingresar", "ALERTA");
                Assert.Contains("El usuario o la contraseña no son correctos.", phone.Screen);
                // Answering the alert with 1 must leave the login page in place, not navigate
                // away.
                phone.Send("1");
                phone.WaitFor("[LoginPage]");

                // A malformed e-mail is refused before any call.
                Type(phone, "Correo electrónico:", "laura.gomez");
                // The format message is waited for, and the page marker must still be there: the
                // check runs locally and no navigation happens.
                Assert.Contains("[LoginPage]", Tap(phone, "Ingresar", "El correo electrónico no tiene un formato válido."));

                // A client the server does not know is sent to sign up.
                Type(phone, "Correo electrónico:", "nadie@correo.example");
                Tap(phone, "Ingresar", "ALERTA");
                Assert.Contains("no está registrado", phone.Screen);
                phone.Send("1");
                // Answering the unknown-client alert must land on the sign-up page.
                phone.WaitFor("[SignUpPage]");
            }
        }

        [Fact]
        public void LoginOfAUserWhoMustAcceptTheTermsGoesThroughThem()
        {
            using (var phone = Anonymous(server.NewPhone()))
            {
                // The seeded user whose terms acceptance this test changes on the server, so no
                // other test may log in as him.
                Login(phone, "carlos.restrepo@correo.example", "Clave2024", "[TermsPage]");
                string hub = Tap(phone, "Aceptar", "[MainHubPage]");
                Assert.Contains("Hola Carlos", hub);
                Assert.Contains("3.200 puntos disponibles", hub);
            }
        }

        [Fact]
        public void LoginOfAUserWithNoCityAndNoPositionAsksForTheCity()
        {
            string storage = ServerFixture.NewStorage();
            // The phone is started directly rather than through StartPhone, so it gets no
            // --position. The geolocator then reports location as off, the app cannot pick the
            // nearest city, and the login ends on LocationSettingsPage.
            using (var phone = Anonymous(PhoneDriver.StartProcess("--storage", storage)))
            {
                Login(phone, "ana.perez@correo.example", "AnaPerez9", "[LocationSettingsPage]");
                // Find gives the picker's element number on screen, and entry 2 of the list must
                // be Cali, as the wait that follows confirms.
                phone.Send("pick " + phone.Find("Selecciona tu ciudad:") + " 2");
                phone.WaitFor("\"Cali\"");
                Tap(phone, "Guardar", "[MainHubPage]");
                phone.Send("menu");
                Assert.Contains("Ciudad: Cali", phone.WaitFor("Cerrar sesión"));
            }
        }

        [Fact]
        public void InlineLoginFromARedemptionSignsTheUserIn()
        {
            using (var phone = Anonymous(server.NewPhone()))
            {
                phone.Send("notify 2 101 3");
                phone.WaitFor("[RedemptionPage]");
                // With no session, Redimir raises an alert asking to log in. Answering it opens
                // the login page, and a successful login must then reach the hub greeting.
                Tap(phone, "Redimir", "debes iniciar sesión");
                phone.Send("1");
                phone.WaitFor("[LoginPage]");
                Type(phone, "Correo electrónico:", "laura.gomez@correo.example");
                Type(phone, "Contraseña:", "Melrania123");
                Assert.Contains("Hola Laura", Tap(phone, "Ingresar", "Hola Laura"));
            }
        }

        [Fact]
        public void RecoverPasswordChecksTheEmailAndSendsTheMail()
        {
            using (var phone = Anonymous(server.NewPhone()))
            {
                OpenLogin(phone);
                Tap(phone, "¿Olvidaste tu contraseña?", "Restablecer contraseña");
                // An empty e-mail is refused with a message before any server call.
                Assert.Contains("Ingresa tu correo electrónico.", Tap(phone, "Enviar", "Ingresa tu correo electrónico."));

                // The recovery panel's e-mail entry sits below the login page's own entry with the
                // same label, so TypeLast targets the later one.
                TypeLast(phone, "Correo electrónico:", "nadie@correo.example");
                Assert.Contains("El correo electrónico no está registrado.", Tap(phone, "Enviar", "ALERTA"));
                phone.Send("1");
                phone.WaitFor("[LoginPage]");

                TypeLast(phone, "Correo electrónico:", "carlos.restrepo@correo.example");
                Assert.Contains("Te enviamos un correo electrónico", Tap(phone, "Enviar", "ALERTA"));
                phone.Send("1");
                // After a successful send, the recovery panel must be closed and the plain login
                // page shown.
                Assert.DoesNotContain("Restablecer contraseña", phone.WaitFor("[LoginPage]"));
            }

            using (var http = new HttpClient())
                Assert.Contains("carlos.restrepo@correo.example", http.GetStringAsync("http://localhost:5080/_stub/outbox").Result);
        }

        [Fact]
        public void SignUpThenAcceptingTheTermsRegistersAndSignsIn()
        {
            using (var phone = Anonymous(server.NewPhone()))
            {
                OpenSignUp(phone);
                FillSignUp(phone, "Pedro", "pedro.salazar@correo.example", "80123456", "Pedro2025x");
                phone.Send("pick " + phone.Find("Tipo de documento:") + " 0");
                // Entry 0 of the document type picker must be Cédula de ciudadanía.
                phone.WaitFor("\"Cédula de ciudadanía\"");
                Tap(phone, "Registrarme", "[TermsPage]");
                string hub = Tap(phone, "Aceptar", "[MainHubPage]");
                Assert.Contains("Hola Pedro", hub);
                Assert.Contains("0 puntos disponibles", hub);
                // No city yet: the nearest to the phone's position.
                phone.Send("menu");
                // The fixed --position that StartPhone passes is what makes the nearest city
                // Bogotá here.
                Assert.Contains("Ciudad: Bogotá", phone.WaitFor("Cerrar sesión"));
            }
        }

        [Fact]
        public void SignUpChecksTheFormAsksForTheDocumentAndShowsTheServersRefusal()
        {
            using (var phone = Anonymous(server.NewPhone()))
            {
                OpenSignUp(phone);
                // The e-mail belongs to a seeded user, so the server will refuse it later. No
                // document type is picked, which causes the prompt below.
                FillSignUp(phone, "Sofía", "laura.gomez@correo.example", "52123456", "Sofia2025");
                Type(phone, "Confirmar contraseña:", "Otra2025x");
                // The mismatch is caught locally, before any server call.
                Assert.Contains("Las contraseñas no coinciden.", Tap(phone, "Registrarme", "Las contraseñas no coinciden."));
                Type(phone, "Confirmar contraseña:", "Sofia2025");

                // No document type: the user is asked, and "Completar datos" stays on the form.
                Assert.Contains("No ingresaste tu tipo y número de documento", Tap(phone, "Registrarme", "ALERTA"));
                // Choosing "Completar datos" must return to the form.
                phone.Send("Completar datos");
                phone.WaitFor("[SignUpPage]");

                // "Continuar" goes on; the e-mail is taken, so the server refuses.
                Tap(phone, "Registrarme", "ALERTA");
                phone.Send("Continuar");
                phone.WaitFor("[TermsPage]");
                // The refusal shows only when Aceptar is tapped on the terms page, so registration
                // reaches the server after the terms. Dismissing the alert keeps the terms page
                // open.
                Assert.Contains("Ya existe un cliente registrado", Tap(phone, "Aceptar", "ALERTA"));
                phone.Send("1");
                phone.WaitFor("[TermsPage]");
            }

            // Without a document the new client is temporary and is offered to complete the profile.
            using (var phone = Anonymous(server.NewPhone()))
            {
                OpenSignUp(phone);
                FillSignUp(phone, "Sofía", "sofia.duarte@correo.example", "52123456", "Sofia2025");
                Tap(phone, "Registrarme", "ALERTA");
                phone.Send("Continuar");
                phone.WaitFor("[TermsPage]");
                Assert.Contains("Hola Sofía", Tap(phone, "Aceptar", "[MainHubPage]"));
            }
        }

        [Fact]
        public void TemporaryUserCompletesTheProfileAndCanLogOutFromIt()
        {
            using (var phone = Anonymous(server.NewPhone()))
            {
                // A temporary user's menu shows the profile form ("Completa tus datos") instead of
                // the usual entries.
                Login(phone, "jorge.ramirez@correo.example", "Jorge2024", "[MainHubPage]");
                phone.Send("menu");
                phone.WaitFor("Completa tus datos");

                // Log out from the profile form.
                Tap(phone, "Cerrar sesión", "ALERTA");
                phone.Send("1");
                // After confirming, the logout must leave the open menu with no user entries and
                // no progress line on top.
                phone.WaitFor(MenuWithNoUserNorProgress);

                phone.Send("menu");
                // A second menu command closes the menu and brings back the hub.
                phone.WaitFor("[MainHubPage]");
                Login(phone, "jorge.ramirez@correo.example", "Jorge2024", "[MainHubPage]");
                phone.Send("menu");
                phone.WaitFor("Completa tus datos");
                Type(phone, "Número de documento:", "12ab");
                // Letters in the document number are refused locally, and the form stays open.
                Assert.Contains("solo puede contener números", Tap(phone, "Actualizar", "solo puede contener números"));

                // Entry 1 of the document type picker must be Cédula de extranjería.
                phone.Send("pick " + phone.Find("Tipo de documento:") + " 1");
                phone.WaitFor("\"Cédula de extranjería\"");
                Type(phone, "Número de documento:", "5566778");
                Tap(phone, "Actualizar", "[MainHubPage]");
                phone.Send("menu");
                string menu = phone.WaitFor("Mi cuenta");
                Assert.DoesNotContain("Completa tus datos", menu);
                // The completed profile changes the seeded user's points, which are checked as 800
                // in the menu.
                Assert.Contains("800 puntos disponibles", menu);
            }
        }

        [Fact]
        public void LogoutFromTheMenuLeavesTheAnonymousStateAndTheNextStartHasNoUser()
        {
            string storage = ServerFixture.NewStorage();
            // The first phone only logs in and is disposed. Each later StartPhone on the same
            // folder acts as a restart of the same app.
            using (var phone = Anonymous(server.StartPhone(storage)))
                Login(phone, "laura.gomez@correo.example", "Melrania123", "Hola Laura");

            using (var phone = server.StartPhone(storage))
            {
                // The saved user is restored at the start.
                Assert.Contains("12.500 puntos disponibles", phone.WaitFor("Hola Laura"));
                // The session is stored as files/User.json inside the storage folder, and the test
                // checks later that logout deletes it.
                Assert.True(File.Exists(Path.Combine(storage, "files", "User.json")));

                phone.Send("menu");
                phone.WaitFor("Cerrar sesión");
                Tap(phone, "Cerrar sesión", "¿Deseas cerrar tu sesión?");
                phone.Send("Cancelar");
                // Cancelar must keep the session and leave the menu open.
                phone.WaitFor("Cerrar sesión");

                Tap(phone, "Cerrar sesión", "¿Deseas cerrar tu sesión?");
                phone.Send("Aceptar");
                phone.WaitFor(MenuWithNoUserNorProgress);
                Assert.False(File.Exists(Path.Combine(storage, "files", "User.json")));

                phone.Send("menu");
                phone.WaitFor("[MainHubPage]");
                phone.Send("menu");
                string menu = phone.WaitFor("[ContentPage]");
                Assert.Contains("Iniciar sesión", menu);
                // With no user, the menu offers "Iniciar sesión" and has no points entry.
                Assert.DoesNotContain("Mis puntos", menu);
            }

            // The third start, on the same storage, must come up with no saved user.
            using (var phone = server.StartPhone(storage))
                Assert.DoesNotContain("Hola Laura", phone.WaitFor("[MainHubPage]"));
        }

        #region Helpers

        /// <summary>The open menu once a logout has ended: no user labels and no progress on top.</summary>
        private const string MenuWithNoUserNorProgress = "[ContentPage] ====\n  1. [item] Inicio |";

        /// <summary>Types into the last entry of that name (a panel below the page's own).</summary>
        private static void TypeLast(PhoneDriver phone, string entry, string text)
        {
            // The screen line is found by its entry label and by "] ", the part that closes an
            // element tag. The element number is the text before the first '.': for example, "  7.
            // [entry] Correo electrónico:" gives 7.
            var line = phone.Screen.Split('\n').Last(l => l.Contains("] ") && l.Contains(entry));
            phone.Send("type " + line.Substring(0, line.IndexOf('.')).Trim() + " " + text);
            // The wait for the typed text ensures the phone has applied it before the next step.
            phone.WaitFor(text);
        }

        private static void OpenSignUp(PhoneDriver phone)
        {
            phone.Send("menu");
            // The wait uses only the start of the entry's label, then the full label is tapped.
            phone.WaitFor("Regístrate | ");
            Tap(phone, "Regístrate | Únete", "[SignUpPage]");
        }

        private static void FillSignUp(PhoneDriver phone, string name, string email, string document, string password)
        {
            // Last name and phone number are fixed for every sign-up.
            Type(phone, "Nombre:", name);
            Type(phone, "Apellidos:", "Duarte Salazar");
            Type(phone, "Número de documento:", document);
            Type(phone, "Celular:", "3115556677");
            Type(phone, "Correo electrónico:", email);
            Type(phone, "Contraseña:", password);
            // The password goes into both fields so the confirmation matches by default. A test
            // that needs a mismatch types the confirmation again afterwards.
            Type(phone, "Confirmar contraseña:", password);
        }

        #endregion
    }
}

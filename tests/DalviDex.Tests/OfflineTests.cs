using Xunit;
using static DalviDex.Tests.PhoneSteps;

namespace DalviDex.Tests
{
    /// <summary>
    /// Jobs done while the server cannot be reached: each test stops its own server.
    /// </summary>
    [Collection("app")]
    public class OfflineTests
    {
        [Fact]
        public void LogoutWithNoServerStillLeavesTheAnonymousMenu()
        {
            using (var server = new ServerFixture())
            using (var phone = LoggedIn(server.NewPhone(), expected: "Hola Laura"))
            {
                server.Dispose();
                phone.Send("menu");
                phone.WaitFor("Cerrar sesión");
                Tap(phone, "Cerrar sesión", "¿Deseas cerrar tu sesión?");
                phone.Send("Aceptar");
                // The cities cannot be loaded again: the error is shown and the logout goes on.
                phone.WaitFor("ocurrió un error inesperado");
                phone.Send("1");
                Assert.DoesNotContain("Mis puntos", phone.WaitFor("Iniciar sesión | "));
            }
        }
    }
}

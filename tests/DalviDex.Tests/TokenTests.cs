using System.Threading;
using Xunit;

namespace DalviDex.Tests
{
    /// <summary>
    /// SecurityService asks for a new token once the saved one has expired: the anonymous refresh
    /// before sign-in, the client's refresh (document and refresh token) after it.
    /// </summary>
    [Collection("app")]
    public class TokenTests
    {
        [Fact]
        public void ExpiredTokensAreRefreshedForTheAnonymousAndTheSignedInUser()
        {
            using (var server = new ServerFixture(2))
            using (var phone = server.NewPhone())
            {
                phone.WaitFor("[WelcomeMelraniaPage]", 60000);
                phone.Send("tap " + phone.Find("Comenzar"));
                phone.WaitFor("[MainHubPage]");

                Thread.Sleep(3000);
                phone.Send("menu");
                phone.WaitFor("Aliados | ");
                phone.Send("tap " + phone.Find("Aliados | "));
                phone.WaitFor("Millas de viaje");
                phone.Send("back");
                phone.WaitFor("[MainHubPage]");

                phone.Send("menu");
                phone.WaitFor("Iniciar sesión | ");
                phone.Send("tap " + phone.Find("Iniciar sesión | "));
                phone.WaitFor("[LoginPage]");
                phone.Send("type " + phone.Find("Correo electrónico:") + " laura.gomez@correo.example");
                phone.WaitFor("laura.gomez@correo.example");
                phone.Send("type " + phone.Find("Contraseña:") + " Melrania123");
                phone.WaitFor("Melrania123");
                phone.Send("tap " + phone.Find("Ingresar"));
                phone.WaitFor("puntos disponibles");

                // Pending redemptions are the client's own: an anonymous or refused token gets none.
                Thread.Sleep(3000);
                phone.Send("menu");
                phone.WaitFor("Mis redenciones | ");
                phone.Send("tap " + phone.Find("Mis redenciones | "));
                phone.WaitFor("Gana un carro último modelo");
            }
        }
    }
}

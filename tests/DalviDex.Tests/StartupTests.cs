/*
 * Covers starting with no server running, opening push-notification content at launch and while
 * running, and the exit prompt on the root page. Unlike the other classes, each test here creates
 * and disposes its own ServerFixture instead of sharing one. That lets the first test start the
 * phone before any server exists and bring one up halfway through.
 */
using DalviDex.Phone;
using Xunit;

namespace DalviDex.Tests
{
    /// <summary>
    /// The start with the server down, push notifications and the exit. Each test starts its own
    /// stand-in server, so that one of them can start the phone before the server is up.
    /// </summary>
    [Collection("app")]
    public class StartupTests
    {
        [Fact]
        public void WithTheServerDownTheLoaderShowsTheErrorAndRetryWorksOnceItIsUp()
        {
            // Stays null until the server is created mid-test, so finally only disposes it when it
            // exists.
            ServerFixture server = null;
            try
            {
                // StartProcess launches the phone on a fresh storage while no server is running.
                using (var phone = PhoneDriver.StartProcess("--storage", ServerFixture.NewStorage()))
                {
                    Assert.Contains("ocurrió un error inesperado", phone.WaitFor("ALERTA", 60000));
                    // Answering the alert leaves the loader page with its retry button.
                    phone.Send("1");
                    string loader = phone.WaitFor("Reintentar");
                    Assert.Contains("[LoaderPage]", loader);

                    // The server is started only after the failure, and the retry then reaches the
                    // welcome page.
                    server = new ServerFixture();
                    phone.Send("tap " + phone.Find("Reintentar"));
                    phone.WaitFor("[WelcomeMelraniaPage]");
                }
            }
            finally
            {
                server?.Dispose();
            }
        }

        [Fact]
        public void PushNotificationsOpenTheirContentAtTheStartAndWhileRunning()
        {
            // Starts the app as if launched from a notification, whose content page opens before
            // the welcome page.
            using (var server = new ServerFixture())
            using (var phone = server.NewPhone("1", "2", "2"))
            {
                // Started from a notification: a general promotion.
                string detail = phone.WaitFor("[PromotionDetailsPage]", 60000);
                Assert.Contains("30 % en frutas y verduras", detail);
                phone.Send("back");
                // Back from that content leads to the welcome page, as on any first start.
                phone.WaitFor("[WelcomeMelraniaPage]");
                phone.Send("tap " + phone.Find("Comenzar"));
                phone.WaitFor("[MainHubPage]");

                // Tapped while the app runs: an alliance, then a sweepstake.
                phone.Send("notify 2 101 3");
                // Each notify command, tapped while the app runs, opens its content on the
                // redemption page.
                Assert.Contains("Entrada de cine 2D", phone.WaitFor("[RedemptionPage]"));
                phone.Send("back");
                phone.WaitFor("[MainHubPage]");
                phone.Send("notify 3 201 4");
                Assert.Contains("Gana un carro último modelo", phone.WaitFor("[RedemptionPage]"));
            }
        }

        [Fact]
        public void BackOnTheRootPageAsksToExitNoStaysYesEnds()
        {
            using (var server = new ServerFixture())
            using (var phone = server.NewPhone())
            {
                phone.WaitFor("[WelcomeMelraniaPage]", 60000);
                phone.Send("tap " + phone.Find("Comenzar"));
                phone.WaitFor("[MainHubPage]");

                phone.Send("back");
                // Back on the hub, the root page, asks before leaving.
                phone.WaitFor("¿Deseas salir de Mundo Melrania?");
                phone.Send("No");
                phone.WaitFor("[MainHubPage]");
                // Answering No keeps the process running.
                Assert.False(phone.HasExited);

                phone.Send("back");
                phone.WaitFor("¿Deseas salir de Mundo Melrania?");
                phone.Send("Sí");
                // Answering Sí ends the process. The driver waits for the exit, and the output log
                // reports that the app closed.
                phone.WaitForExit();
                Assert.Contains(">> la aplicación se cerró", phone.Output);
            }
        }
    }
}

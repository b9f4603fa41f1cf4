/*
 * Checks that a fresh storage shows the welcome page once, and that a second start on the same
 * storage goes straight to the hub.
 */
using Xunit;

namespace DalviDex.Tests
{
    [Collection("app")]
    public class StartTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public StartTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void FirstStartShowsTheWelcomeAndTheNextStartGoesToTheHub()
        {
            string storage = ServerFixture.NewStorage();
            using (var phone = server.StartPhone(storage))
            {
                phone.WaitFor("[WelcomeMelraniaPage]");
                // Tapping Comenzar records the first start in the storage.
                phone.Send("tap " + phone.Find("Comenzar"));
                phone.WaitFor("[MainHubPage]");
            }

            using (var phone = server.StartPhone(storage))
            {
                phone.WaitFor("[MainHubPage]");
                // No output line names the welcome page, so it was skipped.
                Assert.DoesNotContain("Welcome", phone.Output);
            }
        }
    }
}

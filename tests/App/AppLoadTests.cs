using System.Threading.Tasks;
using Android.StandIn;
using BraraTor.Data;
using BraraTor.UI.Pages;
using Xunit;

namespace BraraTor.Tests.App
{
    /// <summary>
    /// The app code loads the app from the server into the local store; started again, the app
    /// comes from the store, with the server stopped too.
    /// </summary>
    [Collection(AppFixture.Collection)]
    public class AppLoadTests
    {
        readonly AppFixture app;

        public AppLoadTests(AppFixture app)
        {
            this.app = app;
        }

        [Fact]
        public async Task TheLoadedAppStartsAgainFromTheStoreWithTheServerStopped()
        {
            await AppSteps.AppLoaded();
            var stored = await MiracleFileDatabase.GetInstance().LoadApp(1);
            Assert.Equal("DEMO", stored.App.AppCode);
            Assert.NotNull(stored.LoginPage);

            app.Server.Stop();
            try
            {
                Assert.IsNotType<GetAppIDPage>(await app.Restart());
                await AppSteps.Settled();
                Assert.True(await Screen.Find("loginButton") != null || AppSteps.User() != null);
            }
            finally
            {
                app.Server.Restart();
            }
        }
    }
}

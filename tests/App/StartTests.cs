using BraraTor.UI.Pages;
using Xunit;

namespace BraraTor.Tests.App
{
    /// <summary>
    /// The start as on a device: MainApplication, SplashActivity, MainActivity, Initialize,
    /// InitMainPage and LaunchApp, with the MMP stand-in in-process.
    /// </summary>
    [Collection(AppFixture.Collection)]
    public class StartTests
    {
        readonly AppFixture app;

        public StartTests(AppFixture app)
        {
            this.app = app;
        }

        [Fact]
        public void AFreshDataFolderStartsAtThePageThatAsksForTheAppCode()
        {
            Assert.IsType<GetAppIDPage>(app.FirstPage);
        }
    }
}

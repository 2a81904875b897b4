extern alias mmpserver;

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.StandIn;
using BraraTor.Config;
using BraraTor.Droid;
using BraraTor.UI.Pages;
using mmpserver::MMPServer;
using Xamarin.Forms;
using Xunit;

namespace BraraTor.Tests.App
{
    /// <summary>
    /// The app as stubs/AndroidHost starts it (Host.Start(new MainApplication(...))), against the MMP stand-in
    /// served in-process, with its files in a fresh BRARATOR_HOME. The tests act on the shown page as a person
    /// does, through the host program's own Screen (Find, Tap, Type, Pull, Choose, Back, Render) and the waits here.
    ///
    /// Host, Application.Current, the AppController singleton and the XLabs resolver are process-wide, so the
    /// app starts once per test run: the tests of [Collection(AppFixture.Collection)] share it, one at a time, in
    /// no set order, each going on from the page the one before left. A test that needs the app to start again
    /// calls Restart(): as Android does when it keeps the process, the activities finish and the launcher
    /// activity starts anew (MainApplication.OnCreate does not run again); the app keeps its files and its
    /// AppController, and goes through MainActivity, Initialize and InitMainPage to the first page for what it has
    /// stored. Back to a fresh folder goes through the app's own "Clear Application" (settings page).
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        public const string Collection = "App";

        static int port;

        readonly MainApplication application;

        public MMPServerHost Server { get; }

        /// <summary>The page the first start showed after the loading page.</summary>
        public Page FirstPage { get; }

        /// <summary>
        /// Before anything reads them: the device's folder, and the client's own settings pointed at the
        /// port the server will take (ServiceClientFactory reads them once per process).
        /// </summary>
        [ModuleInitializer]
        internal static void PrepareDevice()
        {
            Environment.SetEnvironmentVariable("BRARATOR_HOME", Path.Combine(Path.GetTempPath(), "BraraTor.Tests.App." + Path.GetRandomFileName()));
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var settings = AppShellConfig.Settings;
            string url = "http://127.0.0.1:" + port;
            settings.InstanceUrl = settings.InstanceUrl.Replace(MMPServerHost.DefaultUrl, url);
            settings.FileUploadUrl = settings.FileUploadUrl.Replace(MMPServerHost.DefaultUrl, url);
            settings.DataInstanceUrl = settings.DataInstanceUrl.Replace(MMPServerHost.DefaultUrl, url);
            settings.MMPNotificationsAPIUrl = settings.MMPNotificationsAPIUrl.Replace(MMPServerHost.DefaultUrl, url);
        }

        public AppFixture()
        {
            Server = MMPServerHost.Start(MMPServerHost.DefaultDataFolder, port, Path.Combine(Host.Home, "mmpserver"));
            application = Host.Invoke(() => new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)).Result;
            Host.Start(application);
            FirstPage = Started().Result;
        }

        /// <summary>Starts the app again as Android does with the process kept; gives the first page it shows.</summary>
        public async Task<Page> Restart()
        {
            await Host.Invoke(() => Host.Activities.ToList().ForEach(a => a.Finish()));
            await WaitFor(() => Host.Invoke(() => Host.Activities.Count == 0), "the activities to finish");
            await Host.Invoke(() => application.StartActivity(new Intent(application, typeof(SplashActivity))));
            return await Started();
        }

        /// <summary>
        /// There are no Play services here: MainActivity says so in a dialog at each start, which the person
        /// closes; then the loading page gives way to the first page.
        /// </summary>
        async Task<Page> Started()
        {
            await WaitFor(() => Host.Invoke(() => Host.Dialogs.FirstOrDefault(d => d.Title == "Error: 1")), "the Play services dialog");
            await Screen.Back();
            return await WaitFor(() => Host.Invoke(() => Host.CurrentPage is LoadingPage ? null : Host.CurrentPage), "the first page");
        }

        /// <summary>Waits until the page shown has this title, AutomationId or type name.</summary>
        public static Task<Page> WaitForPage(string page, int seconds = 30) =>
            WaitFor(() => Host.Invoke(() => Host.CurrentPage is Page shown && (shown.Title == page || shown.AutomationId == page || shown.GetType().Name == page) ? shown : null), "page " + page, seconds);

        /// <summary>Waits until the shown page has this view (Screen.Find).</summary>
        public static Task<Element> WaitForView(string id, int seconds = 30) => WaitFor(() => Screen.Find(id), id, seconds);

        /// <summary>Waits until a dialog is shown whose title or message holds the text; answer it with
        /// Screen.Choose or Screen.Back.</summary>
        public static Task<Dialog> WaitForDialog(string text, int seconds = 30) =>
            WaitFor(() => Host.Invoke(() => Host.Dialogs.LastOrDefault(d => (d.Title + "\n" + d.Message).Contains(text))), "a dialog with " + text, seconds);

        /// <summary>Polls the probe (e.g. Host.Invoke(() => ...), on the UI thread) until it gives something other
        /// than null or false; on time out, says what the screen shows.</summary>
        public static async Task<T> WaitFor<T>(Func<Task<T>> probe, string what, int seconds = 30)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                var found = await probe();
                if (found != null && !Equals(found, false))
                    return found;
                if (DateTime.UtcNow > end)
                    throw new TimeoutException("waited " + seconds + " s for " + what + "; the screen:\n" + await Screen.Render() + string.Join("\n", Host.Toasts));
                await Task.Delay(50);
            }
        }

        public void Dispose()
        {
            Host.Invoke(() => Host.Activities.ToList().ForEach(a => a.Finish())).Wait();
            Server.Dispose();
        }
    }

    [CollectionDefinition(AppFixture.Collection)]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}

/*
 * Checks that the Android part is wired into the running app: the services its initializer
 * registers are the ones resolved, a confirm dialog answered on the host returns its answer to the
 * page's trigger, the image loader keeps an image's shape, and each element of a shown form gets
 * its exported renderer. Every test shares one running app through the collection fixture, so each
 * sets its own login state and page first.
 */
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.StandIn;
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Diagnostics;
using BraraTor.Droid;
using BraraTor.Localization;
using BraraTor.Logging;
using BraraTor.Platform;
using BraraTor.Telephony;
using BraraTor.Transport;
using BraraTor.UI;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xunit;
using XLabs.Ioc;
using AndroidPlatform = Xamarin.Forms.Platform.Android.Platform;

namespace BraraTor.Tests.App
{
    /// <summary>
    /// The Android part is joined: the services AndroidAppInitializer registers are the ones the
    /// running app resolves, and the dialogs they show are answered on the host.
    /// </summary>
    [Collection(AppFixture.Collection)]
    public class AndroidPartTests
    {
        readonly AppFixture app;

        public AndroidPartTests(AppFixture app)
        {
            this.app = app;
        }

        [Fact]
        public async Task TheAppResolvesTheAndroidServicesAndAConfirmAnsweredOnTheHostReachesThePage()
        {
            // The login brings the app to the page that has the Orders tab.
            await AppSteps.LoggedIn(app, "anna", "anna123");
            // Resolution runs on the host's thread, so all eighteen services come from the app's
            // own resolver.
            var services = await Host.Invoke(() => new object[]
            {
                Resolver.Resolve<ILogWriter>(), Resolver.Resolve<ISQLite>(), Resolver.Resolve<INotification>(), Resolver.Resolve<IFileSystem>(),
                Resolver.Resolve<ISaveGallery>(), Resolver.Resolve<ILocale>(), Resolver.Resolve<IReachability>(), Resolver.Resolve<IKeyboardHelper>(),
                Resolver.Resolve<IBarCodeScannerWrapper>(), Resolver.Resolve<IDialogs>(), Resolver.Resolve<ICrossMediaWrapper>(),
                Resolver.Resolve<IMiraclePhoneManager>(), Resolver.Resolve<IDocumentViewer>(), Resolver.Resolve<IImageLibrary>(),
                Resolver.Resolve<IDeviceInfo>(), Resolver.Resolve<IMemoryInfo>(), Resolver.Resolve<ICustomHttpHandler>(), Resolver.Resolve<IToastNotificator>()
            });
            // A null service has no assembly, so it fails here just like a service from another
            // assembly.
            Assert.All(services, service => Assert.Equal(typeof(MainApplication).Assembly, service?.GetType().Assembly));

            await Screen.Tap("Orders");
            await AppFixture.WaitForView("ORDERS");
            await Screen.Tap("ORDERS");
            await AppFixture.WaitForView("confirmButton");
            // The context is read before the tap, so the trigger status comes from the page that
            // raised the dialog.
            var context = await Host.Invoke(() => (PageContext)Host.CurrentPage.BindingContext);
            await Screen.Tap("confirmButton");
            var confirm = await AppFixture.WaitForDialog("Close the orders page?");
            // This is read while the dialog is still open, so the running trigger must be the one
            // named Confirm.
            var status = await Host.Invoke(() => context.TriggerStatus.Running);
            Assert.Equal("Confirm", status.Trigger.TriggerName);
            // The choice is picked by its position in the dialog, so the test holds whatever order
            // the choices come in.
            await Screen.Choose(confirm.Choices.ToList().IndexOf("Yes"));
            await AppFixture.WaitFor(() => Host.Invoke(() => !status.Running), "the confirm's answer");
            // A true result shows that the Yes answer reached the trigger.
            Assert.Equal(true, status.Result);
            await AppFixture.WaitForView("ORDERS");
        }

        /// <summary>A picked image with no EXIF orientation, such as a PNG, keeps its shape when resized.</summary>
        [Fact]
        public void AnImageWithoutOrientationIsNotTurned()
        {
            var png = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllBytes(png, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 4, 0, 0, 0, 2 });
            // The loader is found by name and invoked as a static method, with the file path and
            // 100 by 100 bounds.
            var load = typeof(MainApplication).Assembly.GetType("BraraTor.Droid.UI.ImageLibrary").GetMethod("LoadAndResizeBitmap");
            var bitmap = (Android.Graphics.Bitmap)load.Invoke(null, new object[] { png, 100, 100 });
            // The bounds are larger than the image, so it should keep its own size, with width and
            // height in the same order and not swapped as a turn would swap them.
            Assert.Equal((4, 2), (bitmap.Width, bitmap.Height));
        }

        /// <summary>The platform creates the renderer of each element of the shown page.</summary>
        [Fact]
        public async Task EachControlOfTheShownOrderFormHasItsExportedRendererWithItsNativeControl()
        {
            var page = await SubmitTests.OnPage(app, "Orders", "NEW ORDER");
            // The page and each of its visual elements are paired with the handler type registered
            // for them and the renderer the platform made. Only handlers from the Android assembly
            // are kept.
            var rendered = await Host.Invoke(() => page.Descendants().OfType<VisualElement>().Prepend(page)
                .Select(element => (exported: Xamarin.Forms.Internals.Registrar.Registered.GetHandlerType(element.GetType()), renderer: (object)AndroidPlatform.GetRenderer(element)))
                .Where(r => r.exported?.Assembly == typeof(MainApplication).Assembly).ToList());
            Assert.All(rendered, r =>
            {
                // IsType requires the exact exported type, and any Control property must hold a
                // native control.
                Assert.IsType(r.exported, r.renderer);
                if (r.renderer.GetType().GetProperty("Control") is PropertyInfo control)
                    Assert.NotNull(control.GetValue(r.renderer));
            });
            // Each rendered type name must be in this set, so an unlisted renderer fails the test;
            // not every listed name has to appear.
            Assert.Superset(new[] { "MiracleContentPageRenderer", "MiracleStackLayoutRenderer", "MiracleLabelRenderer", "MiracleDatePickerRenderer",
                "MiracleEditorRenderer", "MiracleTimePickerRenderer", "MiracleSegmentedControlRenderer", "MiraclePagerViewRenderer", "MiracleButtonRenderer" }.ToHashSet(),
                rendered.Select(r => r.renderer.GetType().Name).ToHashSet());
        }
    }
}

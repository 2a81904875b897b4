// Stands in for the Android host: Xamarin.Forms.Platform.Android's Forms (Init), FormsApplicationActivity and
// Platform, with the platform services that Xamarin.Forms needs to run (Device.PlatformServices: the UI thread
// of Android.StandIn.Host, timers, sizes) and the platform's part in showing pages: the shown page is laid
// out on the screen and told that it appears, each element of it gets its renderer (CreateRendererWithContext),
// disposed when the element or its page goes, and page alerts and action sheets become AlertDialogs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.StandIn;
using Xamarin.Forms.Internals;
using AContext = Android.Content.Context;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static AContext Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void Init(AContext activity, global::Android.OS.Bundle bundle)
        {
            Context = activity;
            if (!IsInitialized)
            {
                Device.PlatformServices = new Platform.Android.PlatformServices();
                Device.Info = new Platform.Android.ScreenInfo();
                // In this stub the idiom is always Phone. Xamarin.Forms on Android reads the
                // device's configuration instead and picks Tablet when the smallest screen width
                // is 600 dp or more.
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.RegisterSingleton<ISystemResourcesProvider>(new Platform.Android.SystemResources());
                Platform.Android.Platform.SubscribePopups();
                IsInitialized = true;
            }
            // Each init registers the renderers exported by the assemblies loaded by then (the app's, when its activity inits).
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    using global::Android.App;
    using Application = Xamarin.Forms.Application;

    sealed class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !Host.IsUiThread;

        /// <summary>
        /// In this stub this is always Light. Xamarin.Forms on Android gives Dark when the device's
        /// configuration is in night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => Host.Post(action);

        public Ticker CreateTicker() => new UiTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        /// <summary>The sizes of Android's theme, in scaled pixels.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return typeof(Entry).IsAssignableFrom(targetElementType) || typeof(Editor).IsAssignableFrom(targetElementType) ? 18 : 14;
            }
        }

        /// <summary>Android's named system colours; none are defined here.</summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
            {
                var response = await client.GetAsync(uri, cancellationToken).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                    return null;
                return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStore();

        /// <summary>Device.OpenUri: the view intent goes to another app (Host.OutsideIntents).</summary>
        public void OpenUriAction(Uri uri) =>
            Forms.Context.StartActivity(new global::Android.Content.Intent(global::Android.Content.Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())));

        /// <summary>Runs the callback on the UI thread every interval while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Host.Post(() =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>As on Android, an app cannot quit itself through Xamarin.Forms.</summary>
        public void QuitApplication() { }

        /// <summary>
        /// This stub estimates the size from the element's text and size requests. Xamarin.Forms on
        /// Android asks the element's renderer to measure its native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => Platform.GetNativeSize(view, widthConstraint, heightConstraint);
    }

    sealed class UiTicker : Ticker
    {
        Timer timer;

        protected override void EnableTimer() => timer = new Timer(_ => Host.Post(() => SendSignals()), null, 16, 16);

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>Xamarin.Forms' isolated storage: a folder in the app's files.</summary>
    sealed class IsolatedStore : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(Host.Folder("files"), ".isolated-storage", path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.FromResult(true);
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }

    /// <summary>
    /// This stub reports a fixed 1080 by 1920 pixel portrait screen at a scaling factor of 3, and
    /// its orientation never changes. Xamarin.Forms on Android reads these from the display's
    /// metrics and follows rotation.
    /// </summary>
    sealed class ScreenInfo : DeviceInfo
    {
        public ScreenInfo() { CurrentOrientation = DeviceOrientation.Portrait; }

        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    sealed class SystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// This stub returns an empty dictionary. The Android provider in Xamarin.Forms fills it
        /// with the Device.Styles entries, such as the title and body styles, built from the
        /// Android theme.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    public class FormsApplicationActivity : Activity
    {
        Application application;
        bool started, paused;

        protected FormsApplicationActivity() { }

        /// <summary>Makes the app current and shows its main page.</summary>
        protected void LoadApplication(Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            Platform.Show(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (application != null && !started)
            {
                started = true;
                application.SendStart();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (application != null && paused)
                application.SendResume();
            paused = false;
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (application != null)
            {
                paused = true;
                application.SendSleep();
            }
        }

        /// <summary>Its window goes: the page it showed disappears and the platform lets go of the app.</summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (application != null)
                Platform.Hide(application);
        }

        /// <summary>The shown page handles the back key first (a navigation page pops); else the activity ends.</summary>
        public override void OnBackPressed()
        {
            if (!Platform.SendBackButtonPressed())
                base.OnBackPressed();
        }
    }

    public class Platform
    {
        /// <summary>
        /// This stub keeps one app and one shown page for the whole process in static fields. In
        /// Xamarin.Forms on Android, each activity has its own Platform instance.
        /// </summary>
        static Application app;
        static Page shown;

        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, AContext context)
        {
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context) ?? new DefaultRenderer(context);
            renderer.SetElement(element);
            return renderer;
        }

        /// <summary>The renderer that the platform made for an element it shows, kept with the element.</summary>
        public static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

        public static IVisualElementRenderer GetRenderer(VisualElement bindable) => (IVisualElementRenderer)bindable.GetValue(RendererProperty);

        public static void SetRenderer(VisualElement bindable, IVisualElementRenderer value) => bindable.SetValue(RendererProperty, value);

        /// <summary>The element and the elements inside it that have no renderer get one.</summary>
        internal static void Render(Element element)
        {
            if (element is VisualElement visual && GetRenderer(visual) == null)
                SetRenderer(visual, CreateRendererWithContext(visual, Forms.Context));
            foreach (var child in ((IElementController)element).LogicalChildren)
                Render(child);
        }

        /// <summary>The renderers of the element and of the elements inside it are disposed.</summary>
        internal static void Unrender(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
                Unrender(child);
            if (element is VisualElement visual && GetRenderer(visual) is IVisualElementRenderer renderer)
            {
                renderer.Dispose();
                SetRenderer(visual, null);
            }
        }

        internal static void Show(Application application)
        {
            if (app != null)
            {
                app.PropertyChanged -= MainPageChanged;
                app.PropertyChanging -= MainPageChanging;
                app.ModalPushed -= Changed;
                app.ModalPopped -= Popped;
                app.DescendantAdded -= Added;
                app.DescendantRemoved -= Removed;
            }
            app = application;
            app.PropertyChanged += MainPageChanged;
            app.PropertyChanging += MainPageChanging;
            app.ModalPushed += Changed;
            app.ModalPopped += Popped;
            app.DescendantAdded += Added;
            app.DescendantRemoved += Removed;
            Enable(app);
            Refresh();
        }

        internal static void Hide(Application application)
        {
            if (app != application)
                return;
            app.PropertyChanged -= MainPageChanged;
            app.PropertyChanging -= MainPageChanging;
            app.ModalPushed -= Changed;
            app.ModalPopped -= Popped;
            app.DescendantAdded -= Added;
            app.DescendantRemoved -= Removed;
            app = null;
            shown?.SendDisappearing();
            foreach (var modal in application.NavigationProxy.ModalStack)
                Unrender(modal);
            Unrender(application);
            shown = null;
            shownLeaf = null;
        }

        static void MainPageChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
                Host.Post(Refresh);
        }

        /// <summary>The main page that another replaces goes: its renderers are disposed.</summary>
        static void MainPageChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage) && app.MainPage != null)
                Unrender(app.MainPage);
        }

        static void Changed(object sender, EventArgs e) => Host.Post(Refresh);

        static void Popped(object sender, ModalPoppedEventArgs e)
        {
            Unrender(e.Modal);
            Host.Post(Refresh);
        }

        static void Added(object sender, ElementEventArgs e)
        {
            if (e.Element is VisualElement visual)
            {
                visual.IsPlatformEnabled = true;
                if (visual.Parent is VisualElement parent && GetRenderer(parent) != null)
                    Render(visual);
            }
            Host.Post(Refresh);
        }

        /// <summary>A page taken off the screen disappears then, as its renderer detaches, before the navigation
        /// reports it popped (and the app disposes it).</summary>
        static void Removed(object sender, ElementEventArgs e)
        {
            if (e.Element == shownLeaf)
            {
                shownLeaf = null;
                ((Page)e.Element).SendDisappearing();
            }
            Unrender(e.Element);
            Host.Post(Refresh);
        }

        /// <summary>An element that the platform renders is platform-enabled (it measures, and a page shows its alerts).</summary>
        static void Enable(Element element)
        {
            if (element is VisualElement visual)
                visual.IsPlatformEnabled = true;
            foreach (var child in ((IElementController)element).LogicalChildren)
                Enable(child);
        }

        static Page Top() => app?.NavigationProxy.ModalStack.LastOrDefault() ?? app?.MainPage;

        static Page shownLeaf;

        /// <summary>The page on top takes the screen: it is laid out there and appears, and the one it covers
        /// disappears; inside it, a newly current page appears in place of the one before.</summary>
        static void Refresh()
        {
            var top = Top();
            var leaf = ShownPage();
            if (top != shown)
            {
                shown?.SendDisappearing();
                shown = top;
                if (top != null)
                {
                    Enable(top);
                    Render(top);
                    top.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
                    top.SendAppearing();
                }
            }
            else if (leaf != shownLeaf)
            {
                shownLeaf?.SendDisappearing();
                top?.ForceLayout();
                leaf?.SendAppearing();
            }
            shownLeaf = leaf;
        }

        internal static Page ShownPage()
        {
            var page = Top();
            while (true)
            {
                if (page is IPageContainer<Page> container && container.CurrentPage != null)
                    page = container.CurrentPage;
                else if (page is FlyoutPage flyout && (flyout.IsPresented ? flyout.Flyout : flyout.Detail) is Page inner)
                    page = inner;
                else
                    return page;
            }
        }

        internal static bool SendBackButtonPressed()
        {
            var modal = app?.NavigationProxy.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                    app.MainPage.Navigation.PopModalAsync();
                return true;
            }
            return app?.MainPage?.SendBackButtonPressed() ?? false;
        }

        /// <summary>A view's natural size: its text at its font size (characters half an em wide, lines 1.2 em
        /// high, wrapped to the width), or its size requests.</summary>
        internal static SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = null;
            double fontSize = 14;
            switch (view)
            {
                case Label label: text = label.Text ?? label.FormattedText?.ToString(); fontSize = label.FontSize; break;
                case Button button: text = button.Text; fontSize = button.FontSize; break;
                case Entry entry: text = string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text; fontSize = entry.FontSize; break;
                case Editor editor: text = string.IsNullOrEmpty(editor.Text) ? editor.Placeholder : editor.Text; fontSize = editor.FontSize; break;
            }
            double width = Math.Max(0, view.WidthRequest), height = Math.Max(0, view.HeightRequest);
            if (text != null)
            {
                var lines = text.Split('\n');
                var widest = lines.Max(l => l.Length) * fontSize / 2;
                var perLine = double.IsInfinity(widthConstraint) ? double.MaxValue : Math.Max(1, Math.Floor(widthConstraint / (fontSize / 2)));
                width = Math.Max(width, Math.Min(widest, widthConstraint));
                height = Math.Max(height, lines.Sum(l => Math.Max(1, Math.Ceiling(l.Length / perLine))) * fontSize * 1.2);
            }
            return new SizeRequest(new Size(width, height));
        }

        internal static void SubscribePopups()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Platform), Page.AlertSignalName, (page, arguments) =>
            {
                var builder = new AlertDialog.Builder(Forms.Context).SetTitle(arguments.Title).SetMessage(arguments.Message);
                if (arguments.Accept != null)
                    builder.SetPositiveButton(arguments.Accept, (o, e) => arguments.SetResult(true));
                builder.SetNegativeButton(arguments.Cancel, (o, e) => arguments.SetResult(false));
                builder.SetOnCancelListener(new CancelListener(() => arguments.SetResult(false)));
                builder.Show();
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(Platform), Page.ActionSheetSignalName, (page, arguments) =>
            {
                var buttons = arguments.Buttons?.ToArray() ?? new string[0];
                var builder = new AlertDialog.Builder(Forms.Context).SetTitle(arguments.Title)
                    .SetItems(buttons, (o, e) => arguments.SetResult(buttons[e.Which]));
                if (arguments.Cancel != null)
                    builder.SetPositiveButton(arguments.Cancel, (o, e) => arguments.SetResult(arguments.Cancel));
                if (arguments.Destruction != null)
                    builder.SetNegativeButton(arguments.Destruction, (o, e) => arguments.SetResult(arguments.Destruction));
                builder.SetOnCancelListener(new CancelListener(() => arguments.SetResult(null)));
                builder.Show();
            });
        }

        sealed class CancelListener : Java.Lang.Object, global::Android.Content.IDialogInterfaceOnCancelListener
        {
            readonly Action onCancel;

            public CancelListener(Action onCancel) { this.onCancel = onCancel; }

            public void OnCancel(global::Android.Content.IDialogInterface dialog) => onCancel();
        }
    }
}

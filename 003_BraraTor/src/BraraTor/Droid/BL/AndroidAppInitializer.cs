/*
 * Sets up the XLabs IoC container for the Android app and fills it with platform service
 * implementations. A single AndroidAppInitializer comes from GetInstance. On first use,
 * AppInitialize creates one static SimpleContainer and installs its resolver globally. Every
 * registration is guarded by an IsRegistered check, so calling AppInitialize again only adds
 * services that are still missing and never replaces one. The background flag splits the work:
 * common services are registered on every call, and UI-specific ones only when background is
 * false, so a later foreground call completes a container first built in the background.
 */
using System;
using Android.Content;
using BraraTor.BL;
using BraraTor.Data;
using BraraTor.Diagnostics;
using BraraTor.Droid.Data;
using BraraTor.Droid.Diagnostics;
using BraraTor.Droid.Localization;
using BraraTor.Droid.Logging;
using BraraTor.Droid.Platform;
using BraraTor.Droid.Telephony;
using BraraTor.Droid.Utils;
using BraraTor.Droid.UI;
using BraraTor.Localization;
using BraraTor.Logging;
using BraraTor.Platform;
using BraraTor.Telephony;
using BraraTor.Transport;
using BraraTor.UI;
using Toasts.Forms.Plugin.Abstractions;
using XLabs.Ioc;

namespace BraraTor.Droid.BL
{
    /// <summary>
    /// Holds the shared singleton and its lock object outside AndroidAppInitializer; GetInstance
    /// reads and writes the instance only while holding mutex.
    /// </summary>
    public static class AppInitializerHolder
    {
        internal static AndroidAppInitializer instance = null;
        internal static object mutex = new object();
    }

    public class AndroidAppInitializer : IAppInitializer
    {
        /// <summary>
        /// Static, so the container is shared by every instance and created at most once per
        /// process; AppInitialize treats null as not yet initialized.
        /// </summary>
        private static SimpleContainer resolverContainer = null;

        /// <summary>
        /// Creates the instance lazily under the lock, so concurrent first callers all receive the
        /// same object.
        /// </summary>
        public static AndroidAppInitializer GetInstance()
        {
            lock (AppInitializerHolder.mutex)
            {
                if (AppInitializerHolder.instance == null)
                {
                    AppInitializerHolder.instance = new AndroidAppInitializer();

                    System.Console.WriteLine("AndroidAppInitializer: New instance created.");
                }

                return AppInitializerHolder.instance;
            }
        }



        public void AppInitialize(bool background = false)
        {
            if (resolverContainer == null)
            {
                System.Console.WriteLine("AndroidAppInitializer: Initializing resolverContainer.");

                resolverContainer = new SimpleContainer();
                // Installs the container's resolver globally; from here on, the IsRegistered
                // checks below go through Resolver, which is backed by this container.
                Resolver.SetResolver(resolverContainer.GetResolver());
            }

            System.Console.WriteLine("AndroidAppInitializer: Registering common IoCs.");

            // never set background as "true", use it only in background process
            if (!Resolver.IsRegistered<ILogWriter>())
                resolverContainer.Register<ILogWriter>(new AndroidLogWriter());
            if (!Resolver.IsRegistered<ISQLite>())
                resolverContainer.Register<ISQLite>(new SQLite_Android());
            if (!Resolver.IsRegistered<INotification>())
                resolverContainer.Register<INotification>(new Notification_Android());
            if (!Resolver.IsRegistered<IFileSystem>())
                resolverContainer.Register<IFileSystem>(new FileSystem_Android());
            if (!Resolver.IsRegistered<ISaveGallery>())
                resolverContainer.Register<ISaveGallery>(new SaveGallery_Andriod());
            if (!Resolver.IsRegistered<ILocale>())
                resolverContainer.Register<ILocale>(new Locale_Android());
            if (!Resolver.IsRegistered<IReachability>())
                resolverContainer.Register<IReachability>(new Reachability_Android());
            if (!Resolver.IsRegistered<IKeyboardHelper>())
                resolverContainer.Register<IKeyboardHelper>(new DroidKeyboardHelper());

            System.Console.WriteLine("AndroidAppInitializer: Common IoCs registered successfully.");

            // Example: a first call with background true registers the eight common services. A
            // later call with false skips those eight, since they are already registered, and adds
            // the ten UI services.
            if (!background)
            {
                System.Console.WriteLine("AndroidAppInitializer: Registering UI specific IoCs.");

                if (!Resolver.IsRegistered<IBarCodeScannerWrapper>())
                    resolverContainer.Register<IBarCodeScannerWrapper>(new BarCodeScannerWrapper());
                if (!Resolver.IsRegistered<IDialogs>())
                    resolverContainer.Register<IDialogs>(new Dialogs_Android());
                if (!Resolver.IsRegistered<ICrossMediaWrapper>())
                    resolverContainer.Register<ICrossMediaWrapper>(new CrossMediaWrapper());
                if (!Resolver.IsRegistered<IMiraclePhoneManager>())
                    resolverContainer.Register<IMiraclePhoneManager>(new MiraclePhoneManager_Android());
                if (!Resolver.IsRegistered<IDocumentViewer>())
                    resolverContainer.Register<IDocumentViewer>(new DocumentViewer_Android());
                if (!Resolver.IsRegistered<IImageLibrary>())
                    resolverContainer.Register<IImageLibrary>(new ImageLibrary());
                if (!Resolver.IsRegistered<IDeviceInfo>())
                    resolverContainer.Register<IDeviceInfo>(new DeviceInfo());
                if (!Resolver.IsRegistered<IMemoryInfo>())
                    resolverContainer.Register<IMemoryInfo>(new MemoryInfo());
                if (!Resolver.IsRegistered<ICustomHttpHandler>())
                    resolverContainer.Register<ICustomHttpHandler>(new CustomHttpHandler());
                if (!Resolver.IsRegistered<IToastNotificator>())
                    resolverContainer.Register<IToastNotificator>(new Toasts.ToastNotificatorImplementation());

                System.Console.WriteLine("AndroidAppInitializer: UI specific IoCs registered successfully.");
            }
        }

        /// <summary>
        /// Does nothing before AppInitialize has created the container; after that it only writes
        /// two log lines and registers no service.
        /// </summary>
        public void AppInitializePostUI()
        {
            if (resolverContainer != null)
            {
                System.Console.WriteLine("AndroidAppInitializer: Registering post UI IoCs.");

                System.Console.WriteLine("AndroidAppInitializer: Post UI IoCs registered successfully.");
            }
        }

    }
}

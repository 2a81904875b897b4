using BraraTor.Config;
using BraraTor.Platform;
using BraraTor.Transport;
using XLabs.Ioc;

namespace BraraTor.BL
{
    /// <summary>
    /// The device the app runs on, as the controller and the bindings (Device.*) see it.
    /// </summary>
    public class BraraTorDevice
    {
        private static BraraTorDevice instance;

        public static BraraTorDevice GetInstance()
        {
            if (instance == null)
                instance = new BraraTorDevice();

            return instance;
        }

        private IDeviceInfo Info
        {
            get { return Resolver.Resolve<IDeviceInfo>(); }
        }

        public string Id { get { return Info?.DeviceId; } }

        public string Model { get { return Info?.Model; } }

        public string OS { get { return Info?.OS; } }

        public string OSVersion { get { return Info?.OperatingSystem; } }

        /// <summary>
        /// The app code written in the app's config file.
        /// </summary>
        public string ConfigFileCode { get { return AppShellConfig.Settings.Code; } }

        public bool Connected { get { return Reachability.IsConnected(); } }

        public bool CheckInternetAccess()
        {
            return Reachability.IsServerReachable();
        }
    }
}

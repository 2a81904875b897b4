// Stands in for Microsoft.AppCenter, .Analytics and .Crashes: nothing is sent anywhere.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public enum LogLevel
    {
        Debug,
        Warn,
        Error
    }

    public static class AppCenter
    {
        public static bool Configured { get; private set; }

        // configured once it has an app secret; the services are not started, since they send nothing
        public static void Start(string appSecret, params Type[] services)
        {
            Configured = !string.IsNullOrEmpty(appSecret);
        }

        public static void SetCustomProperties(CustomProperties customProperties)
        {
        }
    }

    public class CustomProperties
    {
        internal readonly Dictionary<string, string> Properties = new Dictionary<string, string>();

        public CustomProperties Set(string key, string value)
        {
            Properties[key] = value;
            return this;
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
        }
    }
}

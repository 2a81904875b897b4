/*
 * Lazily loads the application configuration: the first read of Settings turns the named XML
 * config into an Application object through ConfigUtils, and later reads return that cached
 * object. If loading yields null, the next read tries again.
 */
using System.Xml.Serialization;
using BraraTor.Config.Utils;
using BraraTor.Data.Models;

namespace BraraTor.Config
{
    public class AppShellConfig
    {

        public static Application Settings
        {
            get
            {
                if (settings == null) LoadApplication();
                return settings;
            }
        }

        private static Application settings = null;

        private static void LoadApplication()
        {
            settings = (Application)ConfigUtils.LoadConfig("BraraTor.AppConfig.xml", typeof(Application));
        }
    }
}

/*
 * Holds two static helpers. One picks the value meant for the running platform, and the other
 * deserializes an XML resource embedded in the assembly that contains AppShellConfig into a
 * requested type.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.Data.DO.Utils;
using Xamarin.Forms;

namespace BraraTor.Config.Utils {
    public class ConfigUtils {

        public static T OnPlatform<T>(T iOS, T android, T windows)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return android;
                case Device.UWP:
                    return windows;
            }
            // Any other platform falls back to the iOS value.
            return iOS;
        }
        public static object LoadConfig(string xmlPath, Type resultType)
        {
            object res = null;
            // An unknown resource name gives a null stream, which StreamReader rejects with
            // ArgumentNullException. The caller casts the returned object to resultType.
            using (var reader = new StreamReader(typeof(AppShellConfig).GetTypeInfo().Assembly.GetManifestResourceStream(xmlPath)))
            {
                var xs = new XmlSerializer(resultType);
                res = xs.Deserialize(reader);
            }

            return res;
        }
    }
}

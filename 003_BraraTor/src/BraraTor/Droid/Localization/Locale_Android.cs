/*
 * Reports the device language as a .NET culture name by taking Java's default locale and swapping
 * underscores for hyphens. The console lines only echo the Java value, the converted name and the
 * thread's current cultures; nothing is changed.
 */
using System;
using System.Threading;
using BraraTor.Localization;

namespace BraraTor.Droid.Localization
{
	public class Locale_Android : ILocale
	{
        public string  GetCurrent()
        {
            var androidLocale = Java.Util.Locale.Default; // is  like "en_US" 
            string netLanguage = androidLocale.ToString().Replace("_", "-"); // turns it into "en-US"

            Console.WriteLine("ios:" + androidLocale.ToString());
            Console.WriteLine("net:" + netLanguage);

            Console.WriteLine(Thread.CurrentThread.CurrentCulture);
            Console.WriteLine(Thread.CurrentThread.CurrentUICulture);

            return netLanguage;
        }
	}
}

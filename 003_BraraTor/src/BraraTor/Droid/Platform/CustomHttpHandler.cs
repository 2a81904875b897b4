/*
 * Builds a new Android-native HTTP handler on every call, with only the read timeout configured.
 */
using Android.Runtime;
using BraraTor.Data;
using BraraTor.Logging;
using BraraTor.Platform;
using System;
using System.Net.Http;

namespace BraraTor.Droid.Platform
{
    public class CustomHttpHandler : ICustomHttpHandler
    {
        /// <summary>
        /// The timeout is in minutes, because TimeSpan(0, timeout, 0) takes hours, minutes and
        /// seconds; 2 gives a two-minute read timeout.
        /// </summary>
        public HttpMessageHandler GetHttpClient(int timeout)
        {
            return new Xamarin.Android.Net.AndroidClientHandler
            {
                ReadTimeout = new TimeSpan(0, timeout, 0)
            };
        }
    }
}

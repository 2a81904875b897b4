/*
 * Answers network questions from Android's active network info: whether a network is connected,
 * and whether the active link is mobile data, ethernet or Wi-Fi. Server reachability is answered
 * by the connected check alone.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using BraraTor.Transport;

namespace BraraTor.Droid.Utils
{
    public class Reachability_Android : IReachability
    {
        /// <summary>
        /// Obtained once per instance from the application context, while each check reads
        /// ActiveNetworkInfo afresh.
        /// </summary>
        ConnectivityManager connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);

        public bool IsConnected()
        {
            NetworkInfo activeConnection = connectivityManager.ActiveNetworkInfo;
            // ActiveNetworkInfo is null when there is no default network, which counts as not
            // connected.
            return (activeConnection != null) && (activeConnection.GetState() == NetworkInfo.State.Connected);
        }

        public bool IsOnData()
        {
            var activeConnection = connectivityManager.ActiveNetworkInfo;
            // Wimax counts as data, along with each of the mobile types listed.
            return (activeConnection != null) &&
                        ((activeConnection.Type == ConnectivityType.Wimax)
                                || (activeConnection.Type == ConnectivityType.Mobile)
                                || (activeConnection.Type == ConnectivityType.MobileDun)
                                || (activeConnection.Type == ConnectivityType.MobileHipri)
                                || (activeConnection.Type == ConnectivityType.MobileMms)
                                || (activeConnection.Type == ConnectivityType.MobileSupl)
                        );
        }

        public bool IsOnCable()
        {
            var activeConnection = connectivityManager.ActiveNetworkInfo;
            return (activeConnection != null) && (activeConnection.Type == ConnectivityType.Ethernet);
        }

        public bool IsOnWifi()
        {
            var activeConnection = connectivityManager.ActiveNetworkInfo;
            return (activeConnection != null) && (activeConnection.Type == ConnectivityType.Wifi);
        }

        public bool IsServerReachable(string serverUrl = null)
        {
            // serverUrl is not used; the answer is only whether the active network is connected.
            return IsConnected();
        }

    }
}

/*
 * Responds to a pressed notification by opening a web link or showing the message text in an
 * alert.
 */
using System;

using Miracle.Expressions;
using Miracle.Collections;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Error;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages;
using BraraTor.UI.Utils;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Geolocator;
using Xamarin.Forms.PlatformConfiguration;
using Toasts.Forms.Plugin.Abstractions;

namespace BraraTor.BL
{
    public partial class AppController
    {

        public bool OnNotificationPress(object sender, object msg)
        {
            string message = msg.ToString();
            if(message.StartsWith("http://") || message.StartsWith("https://")) {
                OpenBrowser(message);
                return true;
            }
            UI.Utils.UIExtensions.ShowAlert(UIPages.LastShownPageContext.UIRootPage, null, message, "OK");
            return true;
        }

    }

}

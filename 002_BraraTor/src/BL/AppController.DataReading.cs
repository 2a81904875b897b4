/*
 * Opens a trigger's target page, taking the display style from the trigger's Mode parameter.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.Models;
using BraraTor.Data.DO;
using BraraTor.Error;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages;
using BraraTor.Localization;
using BraraTor.UI.Utils;

using Miracle.Expressions;
using Miracle.Collections;
using Miracle.Extensions;
using Newtonsoft.Json;

using System.Net.Http;
using System.Net.Http.Headers;
using Plugin.Geolocator;
using BraraTor.Error.Crash;
using BraraTor.Data.DTO;

namespace BraraTor.BL
{
    public partial class AppController
    {

        private async Task DisplayPageAction(PageContext context, TriggerDO trigger)
        {
            // TargetPage must be positive; a zero or negative value throws before any page is
            // built.
            if (trigger.TargetPage <= 0) {
                throw new Exception("No target page specified.");
            }
            string page = trigger.GetParam<string>("Page", null);
            string displayType = trigger.GetParam<string>("Mode", "Default");
            // "Modal" opens the page modally, "Main" pushes it as a main page, and any other
            // value, including the "Default" fallback, does a normal push. The Page parameter read
            // above is not passed on.
            await PrepareAndShowPage(trigger.TargetPage, context, null, displayType == "Modal", displayType == "Main");
        }
    }
}

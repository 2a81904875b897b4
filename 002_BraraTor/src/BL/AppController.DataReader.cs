using Newtonsoft.Json;
using BraraTor.Data;
using BraraTor.Transport;
using BraraTor.Data.DO;
using BraraTor.Data.Bindings;
using BraraTor.Data.Models;
using Miracle.Expressions;
using BraraTor.Localization;
using SQLite.Net;
using BraraTor.Error;
using Plugin.Permissions.Abstractions;
using Plugin.Geolocator;
using BraraTor.UI.Controls;
using BraraTor.Data.DTO;
using BraraTor.UI.Utils;
using BraraTor.Error.Crash;
using BraraTor.UI.Pages;
using Miracle.Collections;
using Miracle.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using BraraTor.UI;

namespace BraraTor.BL
{
    public partial class AppController
    {

    }
}

using Miracle.Expressions;
using Miracle.Collections;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Error;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages;
using Newtonsoft.Json;
using BraraTor.UI.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Geolocator;
using Toasts.Forms.Plugin.Abstractions;
using BraraTor.Localization;

namespace BraraTor.BL
{
    public partial class AppController
    {
        
    }
}

/*
 * Declares an internal UploadDocumentAction overload for parameterized state that completes with
 * false without uploading.
 */
using System.Dynamic;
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
using XLabs.Ioc;
using BraraTor.Data.Models.Capabilities;
using BraraTor.MMPServiceClient;

namespace BraraTor.BL
{
    public partial class AppController
    {
        

        internal async Task<bool> UploadDocumentAction(ParameterizedStateDO pState, bool isBackground)
        {
            // This overload is chosen when the first argument is a ParameterizedStateDO; it
            // ignores both arguments.
            return false;
        }

    }
}

using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Error;
using BraraTor.Error.Crash;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BraraTor.BL
{
    public partial class AppController
    {
                
    }

}

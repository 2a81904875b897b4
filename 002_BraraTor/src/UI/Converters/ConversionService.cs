using Miracle.Collections;
using BraraTor.Data;
using BraraTor.Data.Bindings;
using Miracle.Expressions;
using Xamarin.Forms;

using System.Xml.XPath;
using BraraTor.Data.DO;
using BraraTor.Error;

namespace BraraTor.UI.Converters
{
    public partial class ConversionService
    {

    }
}

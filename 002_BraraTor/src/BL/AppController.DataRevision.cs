/*
 * Builds a revision query from an action's parameters and its page context, then downloads the
 * matching revision records for the context's dataset.
 */
using System;
using System.Threading.Tasks;

using Miracle.Expressions;
using Miracle.Collections;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Data.DTO;
using BraraTor.Error;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages;
using BraraTor.Localization;
using BraraTor.UI.Utils;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Plugin.Geolocator;
using BraraTor.Transport;

namespace BraraTor.BL
{
    public partial class AppController
    {
        /// <summary>
        /// 
        ///  Data filter , File upload , more..
        /// 
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>

        public async Task ExecuteRevisionQueryAction(ActionArgs args)
        {
            // DataMode defaults to "filter"; any other value makes the query mandatory.
            string mode = args.Action.GetParam<string>("DataMode", "filter");
            string ignoreSafeMode = args.Action.GetParam<string>("IgnoreSafeMode", "default");
            
            // Unlike the plain GetParam reads around it, the Query parameter is read through
            // GetParamEx together with the action's context.
            string query = args.Action.GetParamEx<string>("Query", null, args.Action.context, true, false);
            
            // LastSequenceID is read from the page context and defaults to 0 when the context
            // holds none.
            RevisionQueryDO queryRevisionDO = new RevisionQueryDO(metaData.AppEntities) {
                ServiceID = args.Action.GetParam<int>("ServiceID", 0),
                Query = query,
                DatasetID = args.Action.GetParam<string>("DatasetID", null),
                Action = args.Action.GetParam<int>("ActionID",0),
                IsMandatoryQuery = mode != "filter",
                LastSequenceID = args.Action.context.GetParam<long>("LastSequenceID", 0)
            };
            // When RetryTooManyRecords holds any non-blank text, the query becomes optional and
            // starts again from sequence 0.
            if (!string.IsNullOrWhiteSpace(args.Action.context.GetParam<string>("RetryTooManyRecords",null))) {
                queryRevisionDO.IsMandatoryQuery = false;
                queryRevisionDO.LastSequenceID = 0;
            }
            // The dataset ID passed here comes from the context, while the query object carries
            // the action's own DatasetID parameter. The boolean result is not used.
            bool retVal = await DownloadRevisionRecords(args.Action.context, queryRevisionDO, args.Action.context.GetParam<string>("DatasetID", null), true);

            return;
        }
    }
}

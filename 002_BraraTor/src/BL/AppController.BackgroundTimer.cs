using System.Threading;
using System.Timers;

using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Error;
using BraraTor.UI;
using BraraTor.UI.Utils;
using BraraTor.Localization;
using BraraTor.Data;

using Timer = System.Timers.Timer;

namespace BraraTor.BL
{
    /// <summary>
    ///  
    ///  All timer base process / asynchronise submit
    /// 
    /// </summary>

    public partial class AppController
    {
        /// <summary>
        /// 
        ///  Start Background timer Process for Pending database loading , datafetching
        /// 
        /// </summary>

        public void StartBackgroundTimer() {
            // Runs the pending-submission sync on the interval taken from the app metadata.
            StartTimer("PendingSubmit", metaData.PendingSubmitInterval, SynchronizePendingSubmissions);
        }
    }
}

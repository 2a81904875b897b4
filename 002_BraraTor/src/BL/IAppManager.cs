using System.Collections.Generic;
using BraraTor.Data;

namespace BraraTor.BL
{
    /// <summary>
    /// What the platform's app host hands the AppController: the device, the file store and the
    /// saving of the app state.
    /// </summary>
    public interface IAppManager
    {
        BraraTorDevice Device { get; }

        MiracleFileDatabase FileDatabase { get; }

        void PreserveState(object appStateTarget, Dictionary<string, object> stateData);

        void RestoreState(object appStateSource, Dictionary<string, object> stateData);
    }
}

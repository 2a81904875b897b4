using System.Collections.Generic;
using System.Collections.ObjectModel;
using BraraTor.Data.DO;

namespace BraraTor.Data
{
    /// <summary>
    /// A repeating control that gathers its rows' values and entity data for a submission.
    /// </summary>
    public interface IMiracleRepeaterObjectEvaluator
    {
        ObservableCollection<AppEntityDO> Entities { get; set; }

        Dictionary<AppEntityDO, Dictionary<int, List<Dictionary<AppEntityFieldDO, List<object>>>>> SubmissionEntities { get; set; }

        object GetChildAttributes();

        /// <summary>
        /// The value of one row, limited to the identifiers in partialList when it is given.
        /// </summary>
        object GetValue(int index, List<string> partialList);
    }
}

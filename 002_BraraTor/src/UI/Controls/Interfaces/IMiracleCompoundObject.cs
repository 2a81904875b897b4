using System.Collections.Generic;
using Xamarin.Forms;

namespace BraraTor.Data
{
    /// <summary>
    /// A control made of child controls, keyed by the child control IDs.
    /// </summary>
    public interface IMiracleCompoundObject
    {
        Dictionary<int, View> ChildControls { get; }
    }
}

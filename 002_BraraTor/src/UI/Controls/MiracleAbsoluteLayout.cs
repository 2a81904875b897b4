/*
 * Subclasses AbsoluteLayout, adding no behavior beyond the base layout.
 */
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    public class MiracleAbsoluteLayout : AbsoluteLayout
    {
        public MiracleAbsoluteLayout()
        {
        }

    }
}

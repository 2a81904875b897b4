/*
 * Base list-view cell whose T property returns AppTheme.Current, read fresh on each access, for
 * theming in subclasses.
 */
using Xamarin.Forms;

using BraraTor.UI.Utils;

namespace BraraTor.UI.Controls.Base
{
    public class MiracleViewCell : ViewCell
    {
        #region Properties

        public BraraTor.UI.Theme.AppTheme T { get { return BraraTor.UI.Theme.AppTheme.Current; } }

        #endregion

        #region Constructor

        public MiracleViewCell() : base()
        {
        }

        #endregion
    }
}

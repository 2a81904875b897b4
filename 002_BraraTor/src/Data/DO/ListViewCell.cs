/*
 * Wraps one rendered cell template as a list row. The control is rendered in list-cell mode and
 * initialized, and it is bound to actions only when a handler is supplied.
 */
using BraraTor.Data.Bindings;
using BraraTor.UI.Controls.Base;
using Xamarin.Forms;

namespace BraraTor.Data.DO {
	public class ListViewCell : MiracleViewCell
	{
		public ListViewCell(ControlDO controlDO,UI.Pages.Dynamic.UIActionDelegte uiActionHandler, PageContext context,AppMetaDataDO metaData) {
			bool b = false;
			bool c = false;
			View v = null; 
			var v2 = controlDO.RenderView(metaData, context, out b, out c, out v, true);
					controlDO.OnInitialized(v2, context);

            if (uiActionHandler != null)
            {
                controlDO.OnAppearing(v2, context, uiActionHandler);
            }
		    v = null;
			View = v2;
		}
	}
}

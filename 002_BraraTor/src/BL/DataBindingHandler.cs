using System;
using System.Linq;
using System.Threading.Tasks;
using BraraTor.Data.Bindings;
using BraraTor.UI;

namespace BraraTor.BL
{
    /// <summary>
    /// Runs an action of the app's metadata for a screen that is not rendered from metadata.
    /// </summary>
    public static class DataBindingHandler
    {
        /// <summary>
        /// The action named actionName of the page named pageName is handled by the AppController as
        /// if a control of that page had fired it; args carries the screen's control and context.
        /// </summary>
        public static async Task RunTriggerActionAppController(string pageName, string actionName, ActionArgs args)
        {
            var metaData = DataContext.GetInstance().AppData;
            var page = metaData == null ? null : metaData.AppPages.SelectMany(p => p.Children).FirstOrDefault(p => p.PageName == pageName);
            var action = page == null || page.Actions == null ? null : page.Actions.FirstOrDefault(a => a.ActionName == actionName);
            if (action == null)
                throw new InvalidOperationException("The app has no action " + actionName + " on page " + pageName);

            args.Action = action;
            args.Page = page;
            await AppController.GetInstance().HandleControlAction(args);
        }
    }
}

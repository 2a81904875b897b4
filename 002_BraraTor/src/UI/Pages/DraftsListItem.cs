/*
 * Wraps a pending submission for a drafts list, exposing its creation and update times in local
 * time and two commands that pass the item back to caller-supplied async callbacks.
 */
#region Using directives

using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BraraTor.Data.DO;

#endregion

namespace BraraTor.UI.Pages
    {
    public class DraftsListItem
        {
        public DraftsListItem(PendingSubmissionDO pendingDO, Func<DraftsListItem, Task> OnEditPendingSubmission, Func<DraftsListItem, Task> OnCancelPendingSubmission)
            {
            this.PendingDO = pendingDO;
            // The converted times are copied once here, so later changes to PendingDO's dates do
            // not show up in CreatedOn or UpdatedOn.
            this.CreatedOn = pendingDO.CreatedOn.ToLocalTime () ;
            this.UpdatedOn = pendingDO.UpdatedOn.ToLocalTime () ;
            Edit = new Command ( async () => {
                // Edit and Cancel share the InProgress flag, so taps on either command are ignored
                // while a callback is still running, and a double tap cannot start two operations.
                if (!InProgress)
                    {
                    InProgress = true;
                    // With a null callback the command only toggles the flag and does nothing
                    // else.
                    if (OnEditPendingSubmission != null)
                        await OnEditPendingSubmission.Invoke (this) ;
                    InProgress = false;
                    }
                } );

            Cancel = new Command ( async () => {
                if (!InProgress)
                    {
                    InProgress = true;
                    if (OnCancelPendingSubmission != null)
                        await OnCancelPendingSubmission.Invoke (this);
                    InProgress = false;
                    }
                } );
            }

        private bool InProgress { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime UpdatedOn { get; set; }
        public PendingSubmissionDO PendingDO { get; set; }
        public Xamarin.Forms.Command Edit { get; set; }
        public Xamarin.Forms.Command Cancel { get; set; }
        }
    }

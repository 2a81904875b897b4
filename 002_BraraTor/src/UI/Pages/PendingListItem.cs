/*
 * A bindable list-row model for one pending submission. It copies display values from a
 * PendingSubmissionDO into properties that raise PropertyChanged, and it exposes six Commands that
 * forward taps to handler events. Each command passes this item to its event and awaits the
 * returned task. All six share one private InProgress flag, so while any handler's task is
 * pending, further taps on any command of this item are ignored. Callers must call Update after
 * the wrapped DO changes; nothing here watches the DO, so bound views refresh only then.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using BraraTor.Data.DO;
using Xamarin.Forms;

namespace BraraTor.UI.Pages
{
    public class PendingListItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Leaves PendingDO and every command null, so Update throws a NullReferenceException on an
        /// item built this way until PendingDO is assigned.
        /// </summary>
        public PendingListItem()
        {

        }

        /// <summary>
        /// pendingDO must be non-null: Update, called at the end, dereferences it for every
        /// property.
        /// </summary>
        public PendingListItem(PendingSubmissionDO pendingDO)
        {
            PendingDO = pendingDO;

            // Every command follows the same pattern. If no handler is subscribed, or another
            // command of this item is still awaiting, the tap does nothing.
            ShowQueueDetailPage = new Command(async () =>
            {
                if (OnShowQueueDetailPage != null && !InProgress)
                {
                    InProgress = true;
                    // Awaiting keeps InProgress true until the handler's task completes, not just
                    // until it returns its first await.
                    await OnShowQueueDetailPage(this);
                    InProgress = false;
                }
            });

            Send = new Command(async () =>
            {
                if (OnSubmitPendingSubmission != null && !InProgress)
                {
                    InProgress = true;
                    await OnSubmitPendingSubmission(this);
                    InProgress = false;
                }
            });

            Edit = new Command(async () =>
            {
                if (OnEditPendingSubmission != null && !InProgress)
                {
                    InProgress = true;
                    // The false flag tells the edit handler to edit this submission itself;
                    // EditAsNew below passes true through the same event.
                    await OnEditPendingSubmission(this, false);
                    InProgress = false;
                }
            });

            EditAsNew = new Command(async () =>
            {
                if (OnEditPendingSubmission != null && !InProgress)
                {
                    InProgress = true;
                    await OnEditPendingSubmission(this, true);
                    InProgress = false;
                }
            });

            ViewForm = new Command(async () =>
            {
                if (OnViewPendingSubmission != null && !InProgress)
                {
                    InProgress = true;
                    await OnViewPendingSubmission(this);
                    InProgress = false;
                }
            });

            Cancel = new Command(async () =>
            {
                if (OnCancelPendingSubmission != null && !InProgress)
                {
                    InProgress = true;
                    await OnCancelPendingSubmission(this);
                    InProgress = false;
                }
            });

            // Runs after the commands exist. Nothing outside the constructor can have attached to
            // PropertyChanged yet, so the notifications it raises here go unobserved.
            Update();

            // Assigned through the fields, so no PropertyChanged is raised for these two. Update
            // recomputes them through the properties when PendingDO changes.
            status = PendingQueueDetailPage.GetPendingDOStatus(pendingDO);
            statusImage = PendingQueueDetailPage.GetPendingDOStatusImage(pendingDO);
        }

        public void Update()
        {
            // CanSend is always the inverse of Synced, so a submission already synced cannot be
            // sent again from this row.
            CanSend = !PendingDO.Synced;
            PageTitle = PendingDO.PageTitle;

            Synced = PendingDO.Synced;

            FatalError = PendingDO.FatalError;
            StackTrace = PendingDO.StackTrace;
            HasFatalError = PendingDO.HasFatalError;

            Submitting = PendingDO.Submitting;
            // ToLocalTime treats a DateTime whose Kind is Unspecified as UTC, and one already
            // marked Local is returned unchanged.
            CreatedOn = PendingDO.CreatedOn.ToLocalTime();
            // A DO never queued holds DateTime.MinValue, so the row shows its creation time
            // instead. For example, created 09:00 UTC and never queued shows 09:00 UTC in local
            // time as QueuedOn.
            QueuedOn = PendingDO.QueuedOn == DateTime.MinValue
                            ? PendingDO.CreatedOn.ToLocalTime()
                            : PendingDO.QueuedOn.ToLocalTime();

            // Unlike QueuedOn, SyncedOn has no fallback; an unsynced DO's value is converted as it
            // stands.
            SyncedOn = PendingDO.SyncedOn.ToLocalTime();
            Partial = PendingDO.PartialSubmission;

            TrackingID = PendingDO.TrackingID;

            // Status text and image are derived from the whole DO by static helpers, so they are
            // recomputed on every Update rather than copied from a DO field.
            Status = PendingQueueDetailPage.GetPendingDOStatus(PendingDO);
            StatusImage = PendingQueueDetailPage.GetPendingDOStatusImage(PendingDO);
        }

        #region PROPERTIES

        /// <summary>
        /// Handlers return a Task so the command can await them. With several subscribers, invoking
        /// a multicast Func awaits only the task of the last one.
        /// </summary>
        public event Func<PendingListItem, Task> OnShowQueueDetailPage;

        public event Func<PendingListItem, Task> OnSubmitPendingSubmission;

        /// <summary>
        /// The bool is false when raised by Edit and true when raised by EditAsNew.
        /// </summary>
        public event Func<PendingListItem, bool, Task> OnEditPendingSubmission;

        public event Func<PendingListItem, Task> OnViewPendingSubmission;

        public event Func<PendingListItem, Task> OnCancelPendingSubmission;

        /// <summary>
        /// A plain auto-property that raises no PropertyChanged. After assigning a new DO, call
        /// Update to refresh the bound properties.
        /// </summary>
        public PendingSubmissionDO PendingDO { get; set; }

        /// <summary>
        /// Every bindable property below uses the same setter: it stores the value and raises
        /// PropertyChanged only when the new value differs. Repeated Update calls on an unchanged
        /// DO therefore raise no notifications.
        /// </summary>
        bool canSend;
        public bool CanSend
        {
            get
            {
                return canSend;
            }
            set
            {
                if (canSend != value)
                {
                    canSend = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(CanSend)));
                    }
                }
            }
        }

        bool allowClone;
        public bool AllowClone
        {
            get
            {
                return allowClone;
            }
            set
            {
                if (allowClone != value)
                {
                    allowClone = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(AllowClone)));
                    }
                }
            }
        }

        string stackTrace;
        public string StackTrace
        {
            get
            {
                return stackTrace;
            }
            set
            {
                // String != compares by value, so an equal but separately built string raises no
                // notification.
                if (stackTrace != value)
                {
                    stackTrace = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(StackTrace)));
                    }
                }
            }
        }

        string trackingID;
        public string TrackingID
        {
            get
            {
                return trackingID;
            }
            set
            {
                if (trackingID != value)
                {
                    trackingID = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(TrackingID)));
                    }
                }
            }
        }

        /// <summary>
        /// Copied from the DO separately from FatalError, so the flag and the message can disagree
        /// if the DO holds them that way.
        /// </summary>
        bool hasFatalError;
        public bool HasFatalError
        {
            get
            {
                return hasFatalError;
            }
            set
            {
                if (hasFatalError != value)
                {
                    hasFatalError = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(HasFatalError)));
                    }
                }
            }
        }

        string fatalError;
        public string FatalError
        {
            get
            {
                return fatalError;
            }
            set
            {
                if (fatalError != value)
                {
                    fatalError = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(FatalError)));
                    }
                }
            }
        }

        DateTime syncedOn;
        public DateTime SyncedOn
        {
            get
            {
                return syncedOn;
            }
            set
            {
                // DateTime equality compares ticks only and ignores Kind, which is why values are
                // converted to local time before being stored.
                if (syncedOn != value)
                {
                    syncedOn = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(SyncedOn)));
                    }
                }
            }
        }

        bool synced;
        public bool Synced
        {
            get
            {
                return synced;
            }
            set
            {
                if (synced != value)
                {
                    synced = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(Synced)));
                    }
                }
            }
        }

        string pageTitle;
        public string PageTitle
        {
            get
            {
                return pageTitle;
            }
            set
            {
                if (pageTitle != value)
                {
                    pageTitle = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(PageTitle)));
                    }
                }
            }
        }

        DateTime createdOn;
        public DateTime CreatedOn
        {
            get
            {
                return createdOn;
            }
            set
            {
                if (createdOn != value)
                {
                    createdOn = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(CreatedOn)));
                    }
                }
            }
        }

        DateTime queuedOn;
        public DateTime QueuedOn
        {
            get
            {
                return queuedOn;
            }
            set
            {
                if (queuedOn != value)
                {
                    queuedOn = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(QueuedOn)));
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the DO's Submitting flag as of the last Update; it is independent of InProgress,
        /// which only tracks this row's own command handlers.
        /// </summary>
        bool submitting;
        public bool Submitting
        {
            get
            {
                return submitting;
            }
            set
            {
                if (submitting != value)
                {
                    submitting = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(Submitting)));
                    }
                }
            }
        }

        string status;
        public string Status
        {
            get
            {
                return status;
            }
            set
            {
                if (status != value)
                {
                    status = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(Status)));
                    }
                }
            }
        }

        ImageSource statusImage;
        public ImageSource StatusImage
        {
            get
            {
                return statusImage;
            }
            set
            {
                // ImageSource has no overloaded equality, so this compares references; a helper
                // that returns a new instance each time raises the notification on every Update.
                if (statusImage != value)
                {
                    statusImage = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(StatusImage)));
                    }
                }
            }
        }

        bool partial;
        public bool Partial
        {
            get
            {
                return partial;
            }
            set
            {
                if (partial != value)
                {
                    partial = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(Partial)));
                    }
                }
            }
        }

        /// <summary>
        /// The command properties raise no PropertyChanged. Replacing one after the view has bound
        /// to it does not update the binding.
        /// </summary>
        public Command Send { get; set; }

        public Command Edit { get; set; }

        public Command EditAsNew { get; set; }

        public Command ViewForm { get; set; }

        public Command Cancel { get; set; }

        public Command ShowQueueDetailPage { get; set; }
        

        /// <summary>
        /// Raised by every bindable setter above with the property's name from nameof, so renaming
        /// a property keeps its notification name in step.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Shared by all six commands and not bound to the view. It is set only inside the command
        /// lambdas.
        /// </summary>
        bool InProgress { get; set; }
        #endregion
    }
}

/*
 * Keeps rendered views findable by numeric ID or by identifier, and defines the per-row context
 * used by repeaters. ControlCollection fills two dictionaries side by side and resolves a string
 * key against one or the other. RepeaterContext sits between a row and its parent context. It
 * forwards almost every page-level property to the parent and ignores writes to them. It re-raises
 * the parent's change notifications as its own. It copies each control registration into the page
 * it belongs to, so that page also sees every row's views. It stays subscribed to the parent's
 * PropertyChanged event until Dispose is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using BraraTor.Data.DO;
using System.ComponentModel;

namespace BraraTor.Data.Bindings
{
    public class ControlCollection
    {
        /// <summary>
        /// Both dictionaries are filled together by AddControl, so one view is normally reachable
        /// by its ID and by its identifier.
        /// </summary>
        private  Dictionary<int, View> ControlsByID { get; set; } = new Dictionary<int, View>();
        private  Dictionary<string, View> ControlsByName { get; set; } = new Dictionary<string, View>();
        
        public ControlCollection()
        {     
        }

        /// <summary>
        /// A key that parses as an int is looked up by ID, and any other key by name: "12" finds ID
        /// 12, while "total" is searched in ControlsByName. An identifier made only of digits is
        /// therefore never found by name. Returns null when nothing matches.
        /// </summary>
        public View this[string i]
        {
            get
            {
                int id;
                if (int.TryParse(i, out id))
                {
                    var search = ControlsByID.Where(p => p.Key == id).ToList();
                    if (search.Count() > 0)
                        return search.First().Value;
                }
                else
                {
                    var search = ControlsByName.Where(p => p.Key == i).ToList();
                    if (search.Count() > 0)
                        return search.First().Value;
                }
                return null;
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key. The ID entry is added first, so a duplicate
        /// identifier still leaves the view registered by ID.
        /// </summary>
        public void AddControl(ControlDO control, View view)
        {
            ControlsByID.Add(control.ID, view);
            ControlsByName.Add(control.Identifier, view);
        }
    }

		/// <summary>
		/// Data context for one repeated row. Page-level state is read from the parent, and
		/// row-specific state lives in Current and Index.
		/// </summary>
		public class RepeaterContext : PageContext
		{
			/// <summary>
			/// The enclosing non-row page for a top-level repeater. For a nested repeater it is
			/// copied from the parent repeater's Page.
			/// </summary>
			private PageContext page;
			public virtual PageContext Page
			{
				get
				{
					return page;
				}
				set
				{
					// Notifies only on an actual change. For Current the comparison is by
					// reference, so a newly boxed value type raises the event even when it is
					// equal.
					if (page != value)
					{
						page = value;
						this.RaisePropertyChanged(this, new PropertyChangedEventArgs("Page"));
					}
				}
			}

			private object current;
			public virtual object Current
			{
				get
				{
					return current;
				}
				set
				{
					if (current != value)
					{
						current = value;
						this.RaisePropertyChanged(this, new PropertyChangedEventArgs("Current"));
					}
				}
			}

			private int index;
			public virtual int Index
			{
				get
				{
					return index;
				}
				set
				{
					if (index != value)
					{
						index = value;
						this.RaisePropertyChanged(this, new PropertyChangedEventArgs("Index"));
					}
				}
			}

			private PageContext parent;
			public virtual PageContext Parent
			{
				get
				{
					return parent;
				}
				set
				{
					if (parent != value)
					{
						parent = value;
						this.RaisePropertyChanged(this, new PropertyChangedEventArgs("Parent"));
					}
				}
			}

			/// <summary>
			/// The base receives the parent's Global, so a null parent throws here. The constructor
			/// subscribes to the parent's PropertyChanged, and Dispose removes that subscription.
			/// </summary>
			public RepeaterContext(PageContext _parent):base(_parent.Global)
			{
				if (_parent is RepeaterContext)
				page = (_parent as RepeaterContext).Page;
				else
				page = _parent;
				this.parent = _parent;
				this.parent.PropertyChanged += parent_PropertyChanged;
			}

			/// <summary>
			/// Re-raises the parent's notification with this context as sender, so bindings on the
			/// row refresh when a parent-level property changes.
			/// </summary>
			private void parent_PropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				this.RaisePropertyChanged(this, e);
			}
			/// <summary>
			/// Like the overrides below, this reads through to the parent. The setter discards the
			/// value, so assigning through a row context has no effect.
			/// </summary>
			public override int AppID
			{
				get
				{
					return parent.AppID;
				}
				set
				{

				}
			}

			public override Xamarin.Forms.Page UIPage
			{
				get
				{
					return parent.UIPage;
				}
				set
				{
					;
				}
			}

			public override PageDO PageDO
			{
				get
				{
					return parent.PageDO;
				}
				set
				{
					;
				}
			}

			public override Dictionary<string, System.Collections.Generic.List<View>> RepeatedControls
			{
				get
				{
					return parent.RepeatedControls;
				}
				set
				{
					;
				}
			}

			public override Dictionary<int, System.Collections.Generic.List<ActionDO>> Actions
			{
				get
				{
					return parent.Actions;
				}
				set
				{
					;
				}
			}

			public override PendingSubmissionDO SubmissionDO
			{
				get
				{
					return parent.SubmissionDO;
				}
				set
				{
					;
				}
			}

			public override bool IsModal
			{
				get
				{
					return parent.IsModal;
				}
				set
				{
					;
				}
			}

			/// <summary>
			/// Read from the parent rather than kept locally, so nested rows all see the same
			/// Global.
			/// </summary>
			public override DataContext Global
			{
				get
				{
					return parent.Global;
				}
			}

			public override BL.BraraTorDevice Device
			{
				get
				{
					return parent.Device;
				}
			}

			public override ImageSource DefaultProfilePicture
			{
				get
				{
					return parent.DefaultProfilePicture;
				}
				set
				{
					;
				}
			}

			public override TriggerStatusList TriggerStatus
			{
				get
				{
					return parent.TriggerStatus;
				}
				set
				{
					;
				}
			}

			public override SubContext In
			{
				get
				{
					return parent.In;
				}
			}

			public override SubContext Out
			{
				get
				{
					return parent.Out;
				}
			}

			public override DictionaryContext<object> Var
			{
				get
				{
					return parent.Var;
				}
			}

			public override DictionaryContext<System.Collections.ObjectModel.ObservableCollection<EntityContext>> Entity
			{
				get
				{
					return parent.Entity;
				}
				set
				{
					;
				}
			}

			public override object Login
			{
				get
				{
					return parent.Login;
				}
				set
				{
					;
				}
			}

			public override bool HasNewNotifications
			{
				get
				{
					return parent.HasNewNotifications;
				}
				set
				{
					;
				}
			}

			public override System.Collections.ObjectModel.ObservableCollection<AppNotificationInstanceDO> NewNotifications
			{
				get
				{
					return parent.NewNotifications;
				}
				set
				{
					;
				}
			}

			public override System.Collections.ObjectModel.ObservableCollection<AppNotificationInstanceDO> Notifications
			{
				get
				{
					return parent.Notifications;
				}
				set
				{
					;
				}
			}

			public override bool HasPendingSubmissions
			{
				get
				{
					return parent.HasPendingSubmissions;
				}
				set
				{
					;
				}
			}

			public override Dictionary<string, System.Collections.ObjectModel.ObservableCollection<PendingSubmissionDO>> PendingSubmissions
			{
				get
				{
					return parent.PendingSubmissions;
				}
				set
				{
					;
				}
			}

			public override DictionaryContext<AppSettingDataDO> AppSettingsData
			{
				get
				{
					return parent.AppSettingsData;
				}
				set
				{
					;
				}
			}

			public override DictionaryContext<object> Settings
			{
				get
				{
					return parent.Settings;
				}
				set
				{
					;
				}
			}

			public override bool HasDraftSubmissions
			{
				get
				{
					return parent.HasDraftSubmissions;
				}
				set
				{
					;
				}
			}

			public override System.Collections.ObjectModel.ObservableCollection<PendingSubmissionDO> DraftSubmissions
			{
				get
				{
					return parent.DraftSubmissions;
				}
				set
				{
					;
				}
			}

			/// <summary>
			/// Registers the view in this row context and also in the page's repeated controls, so
			/// the page can reach each row's instance.
			/// </summary>
			public override void AddControl(string _identifier, View _view, ControlDO _controlDO)
			{
				base.AddControl(_identifier, _view, _controlDO);
				page.AddRepeatedControl(_identifier, _view, _controlDO);
			}

			public override void RemoveControl(string _identifier, View _view, ControlDO _controlDO)
			{
				base.RemoveControl(_identifier, _view, _controlDO);
				page.RemoveRepeatedControl(_identifier, _view, _controlDO);
			}

			/// <summary>
			/// Mirrors repeated registrations to the page as well, so controls from nested
			/// repeaters still end up on the page.
			/// </summary>
			public override void AddRepeatedControl(string _identifier, View _view, ControlDO _controlDO)
			{
				base.AddRepeatedControl(_identifier, _view, _controlDO);
				page.AddRepeatedControl(_identifier, _view, _controlDO);
			}

			public override void RemoveRepeatedControl(string _identifier, View _view, ControlDO _controlDO)
			{
				base.RemoveRepeatedControl(_identifier, _view, _controlDO);
				page.RemoveRepeatedControl(_identifier, _view, _controlDO);
			}

			/// <summary>
			/// After the base handling, the change is passed to the page only when the control is
			/// bound to a row context, the page definition asks for ConfirmOnClose or
			/// AutoSaveInDraft, and that row's page is not itself a RepeaterContext.
			/// </summary>
			public override void OnControlPropertyChanged(ControlDO controlDO, View control, string propertyName)
			{
				base.OnControlPropertyChanged(controlDO, control, propertyName);

				var rowContext = ((BindableObject)control).BindingContext as RepeaterContext;

				if (rowContext != null)
				{
					if (rowContext.PageDO.ConfirmOnClose || rowContext.PageDO.AutoSaveInDraft)
						if (!(rowContext.page is RepeaterContext))
							rowContext.page.OnControlPropertyChanged(controlDO, control, propertyName);
				}
			}

			/// <summary>
			/// Adds nothing beyond the base implementation.
			/// </summary>
			public override void SetIn(SubContext context)
			{
				base.SetIn(context);
			}

			/// <summary>
			/// Unsubscribing keeps the parent's event from holding a reference to this row context
			/// after disposal.
			/// </summary>
			public override void Dispose()
			{
				base.Dispose();
				this.parent.PropertyChanged -= parent_PropertyChanged;
			}
		}

}

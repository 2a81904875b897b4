/*
 * Shows the drafts held in a shared collection of PendingSubmissionDO objects as a list, most
 * recently updated first, with an edit button and a remove button on each row. The constructor
 * builds the list view and a row template bound to DraftsListItem properties. Each time the page
 * appears, OnAppearing subscribes to the shared collection and FillData rebuilds the rows. The row
 * commands pass the underlying PendingSubmissionDO to the OnEditPendingDO or OnCancelPendingDO
 * event and await it. Removal asks for confirmation, and the page itself removes only its own row
 * wrapper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using BraraTor.BL;
using BraraTor.Data.DO;
using BraraTor.UI.Controls;
using BraraTor.UI.Controls.Base;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Theme;
using BraraTor.UI.Utils;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using XLabs.Ioc;

namespace BraraTor.UI.Pages {
	public class ManageDraftsPage : MiracleContentPage {
		/// <summary>
		/// Holds the caller's collection by reference, not a copy. FillData reads it again on each
		/// appearance, so changes the caller makes show up the next time the page appears.
		/// </summary>
		private ObservableCollection<PendingSubmissionDO> pendingDOs;

		public event PendingQueueOptionHandler OnEditPendingDO;
		public event PendingQueueOptionHandler OnCancelPendingDO;

		/// <summary>
		/// Wrappers built by FillData, one per pending item. This collection is the list's
		/// ItemsSource, so removing a wrapper removes its row at once.
		/// </summary>
		private ObservableCollection<DraftsListItem> drafts = new ObservableCollection<DraftsListItem>();

		private MiracleListView listView;
		private ImageSource edit_pending;
		private ImageSource trash_pending_padded;

		public ManageDraftsPage (ObservableCollection<PendingSubmissionDO> pendingDOs,TaskScheduler uiTaskScheduler) {
			this.pendingDOs = pendingDOs;

			var textColor = this.T.NormalTextColor;
			var lightTextColor = this.T.LightTextColor;
			var bgColor = this.T.BackgroundColor;

			this.Title = "Drafts";

			ImageSource osIcon = ImageSource.FromFile ("logo");
			// Device.OnPlatform takes its arguments in iOS, Android, Windows Phone order. Android
			// names the resource without a folder or extension. The cast holds because
			// ImageSource.FromFile returns a FileImageSource.
			this.Icon = (FileImageSource)Device.OnPlatform (
				            ImageSource.FromFile ("Images/logo.png"),
				            osIcon,
				            ImageSource.FromFile ("Images/logo.png"));

			this.BackgroundColor = bgColor;

			// Loaded once here and shared by every row the template creates, rather than once per
			// row.
			edit_pending = Device.OnPlatform (
				ImageSource.FromFile ("Images/edit_pending.png"),
				ImageSource.FromFile ("edit_pending"),
				ImageSource.FromFile ("Images/edit_pending.png"));

			trash_pending_padded = Device.OnPlatform (
				ImageSource.FromFile ("Images/trash_pending_padded.png"),
				ImageSource.FromFile ("trash_pending_padded"),
				ImageSource.FromFile ("Images/trash_pending_padded.png"));

			// HasUnevenRows is true, so RowHeight 90 acts as a default and rows may size to their
			// content.
			listView = new MiracleListView {
				RowHeight = 90,
				BackgroundColor = this.T.BackgroundColor,
				HasUnevenRows = true,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				EmptyMessage = "NO DRAFTS FOUND",
				StyleId = "listViewId",
				AutomationId = "listViewId",
				ItemTemplate = new DataTemplate (() => {
					const int headerFontSize = 18;

					var divider = new MiracleSeparator {
						Color = this.T.SeparatorColor,
						VerticalOptions = LayoutOptions.EndAndExpand,
						Thickness = 1,
						SpacingBefore = 0,
						SpacingAfter = 0,
					};

					var lblTitle = new MiracleLabel {
						Text = "lblTitle",
						Font = FontManager.FontByDevice (headerFontSize, this.T.DefaultBoldFontName),
						FontTypeFace = this.T.DefaultBoldFontName,
						TextColor = this.T.AccentColor,
						HorizontalOptions = LayoutOptions.StartAndExpand,
						VerticalOptions = LayoutOptions.CenterAndExpand,
						LineBreakMode = LineBreakMode.MiddleTruncation,
					};

					var lblCreatedOn = new MiracleLabel {
						TextColor = textColor,
						VerticalOptions = LayoutOptions.CenterAndExpand,
						HorizontalOptions = LayoutOptions.Start,
						Font = FontManager.FontByDevice (13, this.T.DefaultBoldFontName),
						FontTypeFace = this.T.DefaultBoldFontName
					};

					var lblUpdatedOn = new MiracleLabel {
						TextColor = textColor,
						VerticalOptions = LayoutOptions.CenterAndExpand,
						HorizontalOptions = LayoutOptions.Start,
						Font = FontManager.FontByDevice (13, this.T.DefaultBoldFontName),
						FontTypeFace = this.T.DefaultBoldFontName
					};

					var btnEdit = new MiracleButton {
						TextColor = Color.White,
						BackgroundImageSource = edit_pending,
						VerticalOptions = LayoutOptions.Center,
						HorizontalOptions = LayoutOptions.End,
						Font = Font.SystemFontOfSize (NamedSize.Micro),
						HeightRequest = 32,
						WidthRequest = 32,
						StyleId = "buttonEditId",
						AutomationId = "buttonEditId",
					};

					// At 84 high, the remove button takes up nearly the full 90-unit default row
					// height.
					var btnRemove = new MiracleButton {
						BackgroundImageSource = trash_pending_padded,
						VerticalOptions = LayoutOptions.Center,
						HorizontalOptions = LayoutOptions.End,
						Font = Font.SystemFontOfSize (NamedSize.Small),
						HeightRequest = 84,
						WidthRequest = 52,
						StyleId = "buttonRemoveId",
						AutomationId = "buttonRemoveId",
					};

					var mainLayout = new MiracleStackLayout {
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.FillAndExpand,
						Orientation = StackOrientation.Vertical,
						Padding = new Thickness (0, 0, 0, 0),
						Spacing = 1
					};

					var mainLayoutCenter = new MiracleStackLayout {
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.FillAndExpand,
						Orientation = StackOrientation.Horizontal,
						Padding = new Thickness (10, 0, 10, 0),
						Spacing = 10
					};

					var subLayout = new MiracleStackLayout {
						HorizontalOptions = LayoutOptions.StartAndExpand,
						VerticalOptions = LayoutOptions.Center,
						Orientation = StackOrientation.Vertical,
						Padding = new Thickness (15, 5, 15, 5)
					};

					mainLayout.Children.Add (mainLayoutCenter);
					mainLayout.Children.Add (divider);

					subLayout.Children.Add (lblTitle);
					subLayout.Children.Add (lblCreatedOn);
					subLayout.Children.Add (lblUpdatedOn);

					mainLayoutCenter.Children.Add (subLayout);
					mainLayoutCenter.Children.Add (btnEdit);
					mainLayoutCenter.Children.Add (btnRemove);

					// Each cell's binding context is a DraftsListItem, so the title goes through
					// its nested PendingDO. The date labels add the theme's format to a prefix,
					// giving text such as "Created On: " followed by the formatted CreatedOn
					// value.
					lblTitle.SetBinding (Label.TextProperty, "PendingDO.PageTitle");
					lblCreatedOn.SetBinding (Label.TextProperty, "CreatedOn",
						converter: null,
						stringFormat: "Created On: {0:" + AppTheme.Current.MediumDateTimeFormat + "}");
					lblUpdatedOn.SetBinding (Label.TextProperty, "UpdatedOn",
						converter: null,
						stringFormat: "Updated: {0:" + AppTheme.Current.MediumDateTimeFormat + "}");
					// Edit and Cancel are commands on DraftsListItem that wrap the two callbacks
					// FillData passes in.
					btnEdit.SetBinding (Button.CommandProperty, "Edit");
					btnRemove.SetBinding (Button.CommandProperty, "Cancel");

					var viewCell = new MiracleViewCell {
						View = mainLayout,
					};

					return viewCell;
				})
			};

			// Tapping anywhere on a row runs the same Edit command as the edit button. Clearing
			// SelectedItem removes the selection highlight, so the same row can be tapped again.
			this.listView.ItemTapped += (sender, e) => {
				var item = e.Item as DraftsListItem;

				if (item != null) {
					item.Edit.Execute (null);
				}
					
				((MiracleListView)sender).SelectedItem = null;
			};

			var mainView = new MiracleStackLayout {
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = bgColor,
				Padding = new Thickness(0),
				BindingContext = BraraTor.Data.Bindings.DataContext.GetInstance()
			};

			// The list's empty-message view is placed above the list in the same vertical stack.
			mainView.Children.Add(this.listView.emptyView);
			mainView.Children.Add(this.listView);

			this.Content = mainView;  
		}

		/// <summary>
		/// Releases the icon and the shared row images that were loaded in the constructor.
		/// </summary>
		public override void OnDestroy()
		{
			base.OnDestroy ();

			this.Icon = null;

			this.edit_pending = null;
			this.trash_pending_padded = null;
		}

		protected override void OnAppearing ()
		{
			base.OnAppearing ();

			// Paired with the unsubscribe in OnDisappearing, so repeated appearances do not stack
			// handlers.
			this.pendingDOs.CollectionChanged += this.pendingDOs_CollectionChanged;

			this.FillData();
		}

		private void FillData()
		{
			// Detaches the list while the wrappers are cleared and refilled, then reattaches them
			// at the end, so the list is not bound to the collection while it is rebuilt one item
			// at a time.
			this.listView.ItemsSource = null;

			this.drafts.RemoveAll();

			// Newest first: drafts updated at 10:00 and 12:00 are listed as 12:00, then 10:00.
			var data = this.pendingDOs
				.OrderByDescending(x => x.UpdatedOn);

			foreach (var item in data) {
				this.drafts.Add(new DraftsListItem(
					item, async (DraftsListItem arg) => {
						if (this.OnEditPendingDO != null) {
							await this.OnEditPendingDO (arg.PendingDO);
						}
					}, async (DraftsListItem arg) => {
						// Covers the dialog, the handler, the row removal and the toast. If the
						// handler throws, the row stays in the list and an error toast shows for
						// 3000.
						try {
							var answer = await Resolver.Resolve<IDialogs>()
								.Confirm("Remove Draft", "Do you want to remove this draft?", "Remove", "Cancel");

							if (answer) {
								if (this.OnCancelPendingDO != null) {
									await this.OnCancelPendingDO (arg.PendingDO);
								}

								// Runs only after the handler finishes without an exception. Only
								// the row wrapper is removed here; the handler decides what
								// happens to the shared collection.
								this.drafts.Remove (arg);

								UIUtils.ShowToast ("Removed", "Draft Removed", ToastNotificationType.Success, 1000);
							}
						} catch (Exception) {
							await UIUtils.ShowToastAsync ("Failure", "Failed to delete draft", ToastNotificationType.Error, 3000);
						}
					}));
			}

			this.listView.ItemsSource = this.drafts;
		}

		private void pendingDOs_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			// Detaches from the shared collection so it no longer holds a reference to this page's
			// handler while the page is hidden.
			this.pendingDOs.CollectionChanged -= this.pendingDOs_CollectionChanged;
		}
	}
}

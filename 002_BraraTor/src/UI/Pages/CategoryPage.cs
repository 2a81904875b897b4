/*
 * Builds the root category screen shown after login. It is a navigation page whose content page
 * carries toolbar buttons chosen from the app metadata, an optional user header with an outbox
 * status banner, and the categories shown either as a pull-to-refresh list or as a three-column
 * tappable grid. Category taps, toolbar taps, refreshes and pending-submission views are not
 * handled here; they are raised through events, so the owner must subscribe before the user
 * interacts. Typing in the search bar swaps the category view for a flat list of matching pages,
 * and clearing the text swaps it back. In list mode the list and its cells are disposed when the
 * page disappears, or on UWP when certain pages are pushed, and rebuilt when the page appears
 * again or those pages are popped.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using Miracle.Expressions;
using BraraTor.BL;
using BraraTor.Config;
using BraraTor.Data.Bindings;
using BraraTor.Data.Bindings.Converters;
using BraraTor.Data.DO;
using BraraTor.Logging;
using BraraTor.MMPServiceClient;
using Action = System.Action;
using Binding = Xamarin.Forms.Binding;
using LayoutOptions = Xamarin.Forms.LayoutOptions;
using NavigationPage = Xamarin.Forms.NavigationPage;
using EnumAppInterfaces = BraraTor.MMPServiceClient.CategoryViewType;
using BraraTor.Security;
using BraraTor.Transport;
using BraraTor.UI.Controls;
using BraraTor.UI.Controls.Custom.Cell;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Pages.Dynamic;
using BraraTor.UI.Utils;
using XLabs.Ioc;

using Xamarin.Forms;
using BraraTor.Data;

namespace BraraTor.UI.Pages
{
	public class CategoryPage : MiracleNavigationPage, IPostLoginRootPage
	{
		/// <summary>
		/// Shared logger for this page; in this class it only records failures caught in
		/// UpdateData.
		/// </summary>
		private static Logger log = Logger.GetInstance("CategoryPage");

		/// <summary>
		/// Raised from the search-results list when a page row is tapped, carrying the tapped page
		/// and the category it came from.
		/// </summary>
		public event CategoryChildSelectorPage.ChildSelectedDelegate ChildSelected;

		/// <summary>
		/// Called with lastUpdatedKey during a refresh. Returning true makes the page dispose and
		/// rebuild its category views; false leaves them as they are.
		/// </summary>
		public event Func<string, Task<bool>> OnCategoryUpdate;

		/// <summary>
		/// Awaited when the user taps a category they are allowed to open, in either the list or
		/// the grid; receives the category and this page.
		/// </summary>
		public event Func<AppCategoryDO, Xamarin.Forms.Page, Task> OnCategoryClicked;

		/// <summary>
		/// Receives this page and one of the fixed keys "Tasks", "Notification", "Drafts", "Sync"
		/// or "Settings" from the toolbar buttons. OnAppearing also sends "Notification" when the
		/// app flags a clicked notification.
		/// </summary>
		public event Func<Xamarin.Forms.Page, string, Task> OnToolbarItemClicked;

		/// <summary>
		/// Raised by the Resolve button of the red error banner with a synthetic "Miscellaneous"
		/// entity and the submissions to list.
		/// </summary>
		public event Func<AppEntityDO, ObservableCollection<PendingSubmissionDO>, Task> OnShowPendingSubmissions;

		private MiracleFileDatabase filedb;

		/// <summary>
		/// Forwards the flag of the wrapped content page. CurrentPage must be a MiracleContentPage;
		/// otherwise the as-cast yields null and reading the property throws.
		/// </summary>
		public bool WasShown
		{
			get
			{
				return (CurrentPage as MiracleContentPage).WasShown;
			}
		}

		ExpressionValueConverter evc;
		ToolbarItem notificationButton;

		/// <summary>
		/// Root content page created in the base constructor call. Every layout swap in this class
		/// goes through its Content, which is expected to be a MiracleStackLayout.
		/// </summary>
		private MiracleContentPage cp;
		/// <summary>
		/// Re-entry guard for category taps. It is non-null while a tap from the list or grid is
		/// being handled, so a second tap during the await is ignored.
		/// </summary>
		private AppCategoryDO selectedCategory;
		private AppMetaDataDO metaData;
		private ObservableCollection<AppCategoryDO> categories;
		/// <summary>
		/// Set by GetList in list mode. The stack that wraps it (its Parent) is the view that gets
		/// removed from and re-added to the page.
		/// </summary>
		private MiracleListView listView;
		/// <summary>
		/// Scroll view wrapping the category grid, set by GetGrid; the code tells list mode from
		/// grid mode by which of the two fields is non-null.
		/// </summary>
		private MiracleScrollView gridView;
		/// <summary>
		/// Row models of the category list. Null means the list has been released, and OnAppearing
		/// uses that as the signal to rebuild it.
		/// </summary>
		private List<CategoryView> categoryList;
		/// <summary>
		/// Key passed to OnCategoryUpdate on every refresh.
		/// </summary>
		private const string lastUpdatedKey = "CategoryPage";
		/// <summary>
		/// Gates whether the constructor builds the user header; when the header is skipped, the
		/// header field stays null.
		/// </summary>
		private bool showCategoryHeader;
		private bool showUserImage;
		/// <summary>
		/// Horizontal bar holding the search entry and close button. It exists only while search is
		/// open and sits directly below the header.
		/// </summary>
		private MiracleStackLayout searchLayout;
		private MiracleEntry searchField;
		private Layout header;
		private TaskScheduler taskScheduler;
		private MiracleButton closeButton;
		/// <summary>
		/// Backing collection of the search-results list, cleared and refilled on every change of
		/// the search text.
		/// </summary>
		private List<CategoryChildSelectorPage.CategoryPageItemView> categoryItemListChildren = new List<CategoryChildSelectorPage.CategoryPageItemView>();
		private Color darkTitleColor;
		private Color lightTitleColor;
		private ImageSource rightArrowImageSource;
		/// <summary>
		/// Kept so the cells can be disposed together with the category views in ClearCategoryList.
		/// </summary>
		private List<MiracleCategoryViewCell> categoryViewCells;
		/// <summary>
		/// Outer horizontal layout of the header, built by GetHeader. CheckPendingSubmissionsStatus
		/// replaces its children with either the outbox banner or the picture and name column.
		/// </summary>
		private MiracleStackLayout finalLayout;
		/// <summary>
		/// Column holding the name and email labels; it is put back into the header whenever there
		/// is no banner to show.
		/// </summary>
		private MiracleStackLayout headerInner;
		private Image userImage;
		/// <summary>
		/// Context bound to the header. It is stored in GetHeader and reused when the banner is
		/// re-evaluated after a pop.
		/// </summary>
		private PageContext pageContext;

		/// <summary>
		/// The base constructor reads metaData's navigation bar colors before this body runs, so
		/// metaData must be non-null.
		/// </summary>
		public CategoryPage(AppMetaDataDO metaData, ObservableCollection<AppCategoryDO> categories, TaskScheduler uiTaskScheduler) : base(new MiracleContentPage(), metaData.NavBarBackgroundColor, metaData.NavBarForegroundColor)
		{
			// Title colors handed to every search-result row.
			darkTitleColor = T.NormalTextColor;
			lightTitleColor = T.VeryLightTextColor;

			this.metaData = metaData;
			this.categories = categories;
			this.taskScheduler = uiTaskScheduler;
            // New context over the shared DataContext. It becomes the binding context of the
            // content page and supplies the notification flag used for the toolbar icon.
            PageContext pageContext = new PageContext(DataContext.GetInstance());

			//No title, but a logo
			this.Title = "";
            this.Style = T.NavPageStyle;
			// Device.OnPlatform takes the iOS, Android and Windows Phone values in that order. On
			// Android the value is a bare drawable name; on the others it is a file path. The logo
			// serves as the page icon in place of a title.
			this.Icon = (FileImageSource)Device.OnPlatform<ImageSource>(ImageSource.FromFile("Images/logo.png"), ImageSource.FromFile("logo"), ImageSource.FromFile("Images/logo.png"));

			this.cp = (MiracleContentPage)CurrentPage;
			this.cp.Style = T.ContentPageStyle;

			//If this application has Tasks, show the My Tasks toolbar button.
			if (metaData.ShowTasksButton)
			{
				// Toolbar buttons are added in this order. Each one only forwards its key to
				// OnToolbarItemClicked and does nothing when no handler is attached. The last
				// OnPlatform argument is the item's priority on each platform.
				this.cp.ToolbarItems.Add(new ToolbarItem("My Tasks",
														 Device.OnPlatform(
															"Images/icon_task.png",
															"icon_task",
														    "Images/icon_task.png"),
														 new Action(async () =>
																	{
																		if (this.OnToolbarItemClicked != null)
																			await OnToolbarItemClicked(this, "Tasks");
																	}),
														 ToolbarItemOrder.Default,
														 Device.OnPlatform(
															0,
															0,
														    0)
														 )
				);
			}

			//if the notifications button should be shown, show it
			if (metaData.ShowNotificationsButton)
			{				
				// Kept in notificationButton so its icon can be swapped later. The starting icon
				// reflects whether the context already reports new notifications.
				this.cp.ToolbarItems.Add(notificationButton = new ToolbarItem("Notification",
													   GetNotificationIconPath(pageContext.HasNewNotifications),
													   new Action(async () =>
																  {
																	  if (this.OnToolbarItemClicked != null)
																		  await OnToolbarItemClicked(this, "Notification");
																  }),
													   ToolbarItemOrder.Default,
													   Device.OnPlatform(0, 0, 1)));
			}

			//if the drafts button is to be shown, show it
			if (metaData.ShowDraftsButton)
			{				
				this.cp.ToolbarItems.Add(new ToolbarItem("Drafts",
												 Device.OnPlatform(
													"Images/icon_draft.png",
													"icon_draft",
													"Images/icon_draft.png"),
												 new Action(async () =>
															{
																if (this.OnToolbarItemClicked != null)
																	await OnToolbarItemClicked(this, "Drafts");
															}),
												 ToolbarItemOrder.Default,
												 Device.OnPlatform(
													1,
													1,
													0)
												 )
				);
			}

			//if the sync button should be shown, show it
			if (metaData.ShowSyncButton)
			{
				this.cp.ToolbarItems.Add(new ToolbarItem("Sync",
														 Device.OnPlatform(
															"Images/icon_sync.png",
															"icon_sync",
															"Images/icon_sync.png"),
														 new Action(async () =>
																	{
																		if (this.OnToolbarItemClicked != null)
																			await OnToolbarItemClicked(this, "Sync");
																	}),
														 ToolbarItemOrder.Default,
														 Device.OnPlatform(
															1,
															1,
															0)
														 )
				);
			}

			//if the settings button should be shown, show it
			if (metaData.ShowSettingsButton)
			{				
				this.cp.ToolbarItems.Add(new ToolbarItem("Settings",
														 Device.OnPlatform(
															"Images/icon_settings.png",
															"icon_settings",
															"Images/icon_settings.png"),
														 new Action(async () =>
																	{
																		if (this.OnToolbarItemClicked != null)
																			await OnToolbarItemClicked(this, "Settings");
																	}),
														 ToolbarItemOrder.Default,
														 Device.OnPlatform(
															1,
															1,
														    0)
														 )
				);
			}

			//always show the search button
			this.cp.ToolbarItems.Add(new ToolbarItem("Search",
													 Device.OnPlatform(
														"Images/search_white.png",
														"search_white",
														"Images/search_white.png"),
													 new Action(() => {

														 // Read when the button is tapped, by which time the
														 // content layout built later in the constructor
														 // exists.
														 MiracleStackLayout finalLayoutX = (this.cp.Content as MiracleStackLayout);
														 //close the exsiting search bar
														 if (this.searchLayout != null)
														 {
															 // Opening search while a bar is already open
															 // discards the old bar first. Closing it also
															 // restores the category view before the new bar
															 // appears.
															 CloseSearchBar(null, null);
														 }

														 searchLayout = GetSearchLayout();

														 // Places the bar right under the header. With no
														 // header, IndexOf returns -1, so the bar is inserted
														 // at index 0, the top of the page.
														 int index = finalLayoutX.Children.IndexOf(header);
														 finalLayoutX.Children.Insert(index + 1, searchLayout);

														 // Moves input into the new field.
														 searchField.Focus();
													 }),
													 ToolbarItemOrder.Default,
													 Device.OnPlatform(
														1,
														1,
														0)
													 )
			);

			// Local content stack holding the optional header and then the list or grid. It is not
			// the finalLayout field, which holds the header's own outer layout.
			MiracleStackLayout finalLayout = new MiracleStackLayout()
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0
			};

			// When this branch is skipped, header stays null, and the search and pop handlers
			// check for that.
			if (showCategoryHeader)
			{
				this.header = GetHeader(pageContext);
				finalLayout.Children.Add(header);
			}

			// List mode builds a pull-to-refresh list whose refresh command awaits UpdateData and
			// can always execute. Every other view type falls through to the grid.
			if (metaData.CategoryViewType == (int)EnumAppInterfaces.List)
			{
				finalLayout.Children.Add(GetList(categories, uiTaskScheduler, new Command(async () =>
				{
					await UpdateData();
				},
				() =>
				{
					return true;
				})));
			}
			else
			{
				finalLayout.Children.Add(GetGrid(categories, uiTaskScheduler));
			}

			// From here on, every layout change in the class finds this stack through cp.Content.
			this.cp.Content = finalLayout;

			// Bindings inside the content page, including the header expressions, resolve against
			// this context.
			this.cp.BindingContext = pageContext;

			//Binding for Logo icon change
			pageContext.PropertyChanged += pageContext_PropertyChanged;

            // On UWP the content page's navigation bar is hidden.
            if (Device.RuntimePlatform == "UWP")
            {
                NavigationPage.SetHasNavigationBar(this.cp, false);
            }
		}

		/// <summary>
		/// Builds a fresh search bar on each call. It stores the entry and close button in fields
		/// and subscribes handlers that CloseSearchBar later detaches, so an open bar must be
		/// closed before it is replaced.
		/// </summary>
		private MiracleStackLayout GetSearchLayout()
		{
			searchField = new MiracleEntry();
			searchField.Placeholder = "Search";
			searchField.Text = "";
			searchField.TextColor = Color.Black;
			searchField.PlaceholderTextColor = Color.Gray;
			// "none" parsed ignoring case gives FontAttributes.None, a regular face.
			searchField.Font = FontManager.FontByDevice(17, "Raleway").WithAttributes(
							 (FontAttributes)Enum.Parse(typeof(FontAttributes), "none", true));
			;
			searchField.BackgroundColor = Color.White;
			searchField.HorizontalOptions = LayoutOptions.FillAndExpand;
			searchField.VerticalOptions = LayoutOptions.FillAndExpand;

			// Every text change re-filters the results through SearchField_PropertyChanged.
			searchField.PropertyChanged += SearchField_PropertyChanged;

			closeButton = new MiracleButton();
			closeButton.Text = "";
			string imagePath = Device.OnPlatform("Images/close_faded.png", "close_faded", "Images/close_faded.png");
			closeButton.BackgroundImageSource = ImageSource.FromFile(imagePath);
			closeButton.FontAttributes = (FontAttributes)Enum.Parse(typeof(FontAttributes), "none", true);
			closeButton.Font = FontManager.FontByDevice(17, "Raleway");
			closeButton.FontTypeFace = "Raleway";
			closeButton.BackgroundColor = Color.Transparent;
			closeButton.Clicked += CloseSearchBar;
			closeButton.HeightRequest = 25;

			// Fixed 25-unit-wide column for the close button, padded 7 units from the top and left
			// inside the bar.
			MiracleStackLayout buttonLayout = new MiracleStackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.Fill,
				WidthRequest = 25,
				Padding = new Thickness(7, 7, 0, 0),
				BackgroundColor = Color.Transparent
			};
			buttonLayout.Children.Add(closeButton);


			// Black strip 40 units high; the entry stretches across it and the button column sits
			// on the right.
			MiracleStackLayout searchLayoutX = new MiracleStackLayout
			{
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Horizontal,
				HeightRequest = 40,
				BackgroundColor = Color.Black,
				Padding = new Thickness(3, 3, 15, 3)
			};
			searchLayoutX.Children.Add(searchField);
			searchLayoutX.Children.Add(buttonLayout);

			return searchLayoutX;
		}

		/// <summary>
		/// Serves as the close button's Clicked handler and is also called directly with null
		/// arguments. It does nothing when no search bar is open.
		/// </summary>
		private void CloseSearchBar(object sender, EventArgs e)
		{
			if (searchLayout != null)
			{
				MiracleStackLayout finalLayout = (this.cp.Content as MiracleStackLayout);

				//detach the search field's event handler
				searchField.PropertyChanged -= SearchField_PropertyChanged;
				// Unsubscribing before the references are dropped keeps the discarded controls
				// from calling back into this page.
				closeButton.Clicked -= CloseSearchBar;
				searchField = null;
				closeButton = null;

				finalLayout.Children.Remove(searchLayout);
				searchLayout = null;

				// An empty filter removes the results list and puts back the category list, or a
				// rebuilt grid.
				ResetListView("");

			}
		}

		/// <summary>
		/// Only changes to Text matter; other notifications from the entry, such as focus, are
		/// ignored. Typing "in" and then "ins" runs two separate filters.
		/// </summary>
		private void SearchField_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == Entry.TextProperty.PropertyName)
			{
				MiracleEntry me = sender as MiracleEntry;

				ResetListView(me.Text);
			}
		}

		/// <summary>
		/// Matched by the property name string; every other change on the context is ignored.
		/// </summary>
		void pageContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "HasNewNotifications")
			{
				UpdateNotificationIcon((sender as PageContext).HasNewNotifications);
			}
		}

		/// <summary>
		/// For example, true gives "Images/icon_newNotification.png" on iOS and Windows Phone and
		/// the resource name "icon_newNotification" on Android.
		/// </summary>
		string GetNotificationIconPath(bool isNew)
		{
			string name = isNew ? "icon_newNotification" : "icon_notification";

			return Device.OnPlatform(
				"Images/" + name + ".png",
				name,
				"Images/" + name + ".png");
		}

		/// <summary>
		/// Queues the change on the main thread, so it can be called from any thread. The button is
		/// taken out, given its new icon and inserted back at its old index, which keeps its
		/// position among the toolbar items. If the button was never added, IndexOf gives -1 and
		/// nothing happens.
		/// </summary>
		public void UpdateNotificationIcon(bool bNew)
		{
			Device.BeginInvokeOnMainThread(() =>
				   {
					   int originalIndex = this.cp.ToolbarItems.IndexOf(notificationButton);

					   if (originalIndex >= 0)
					   {
						   this.cp.ToolbarItems.Remove(notificationButton);
						   notificationButton.Icon = (FileImageSource)GetNotificationIconPath(bNew);
						   this.cp.ToolbarItems.Insert(originalIndex, notificationButton);
					   }
				   });
		}

		/// <summary>
		/// Builds the header. The label texts and picture are placeholders that the bindings below
		/// replace. The method also fills the fallback images of pageContext, stores pageContext
		/// and the outer layout in fields, and lets CheckPendingSubmissionsStatus decide what the
		/// header shows.
		/// </summary>
		private Layout GetHeader(PageContext pageContext)
		{
			MiracleLabel userNameLabel = new MiracleLabel()
			{
				Text = "User",
				Font = FontManager.FontByDevice(36, T.DefaultFontName),
				FontTypeFace = T.DefaultFontName,
				TextColor = metaData.NavBarForegroundColor,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start
			};

			MiracleLabel userEmailLabel = new MiracleLabel()
			{
				Text = "Manager",
				Font = FontManager.FontByDevice(16, T.DefaultBoldFontName),
				FontTypeFace = T.DefaultBoldFontName,
				TextColor = metaData.NavBarForegroundColor,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start
			};

			MiracleStackLayout innerLayout = new MiracleStackLayout()
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				BackgroundColor = metaData.NavBarBackgroundColor,
				Spacing = 2,
				Padding = new Thickness(0, 0, 0, 0)
			};
			innerLayout.Children.Add(userNameLabel);
			innerLayout.Children.Add(userEmailLabel);
			this.headerInner = innerLayout;

			string defaultPicturePath = Device.OnPlatform("Images/userPhoto.png", "userPhoto", "Images/userPhoto.png");
			// Both fallbacks are set before the bindings below, so the Coalesce expression has
			// values to fall back to.
			pageContext.DefaultProfilePicture = ImageSource.FromFile(defaultPicturePath);
			pageContext.AppIcon = AssetManager.ResolveFile(metaData.App.AppID, metaData.App.AppIcon);

			Image profileImage = new MiracleImage()
			{
				Source = pageContext.DefaultProfilePicture,
				HeightRequest = 60,
				WidthRequest = 60,
				Aspect = Aspect.AspectFit
			};

			finalLayout = new MiracleStackLayout()
			{
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Horizontal,
				BackgroundColor = metaData.NavBarBackgroundColor,
				Spacing = 15,
				Padding = new Thickness(15, 15, 15, 15)
			};

			this.pageContext = pageContext;

			// These expressions are evaluated against pageContext and the shared DataContext, with
			// MonitorExpression set, and are passed through the evc converter.
			userNameLabel.SetBinding(Label.TextProperty, new Binding(".", BindingMode.Default, evc, new ExpressionData("Login.DisplayName", pageContext, DataContext.GetInstance(), true, true) { MonitorExpression = true }, null, null));
			userEmailLabel.SetBinding(Label.TextProperty, new Binding(".", BindingMode.Default, evc, new ExpressionData("Login.Email", pageContext, DataContext.GetInstance(), true, true) { MonitorExpression = true }, null, null));
			// Shows the login's profile picture if there is one, otherwise the app icon, otherwise
			// the bundled default picture.
			profileImage.SetBinding(Image.SourceProperty, new Binding(".", BindingMode.Default, evc, new ExpressionData("Coalesce(Login.ProfilePicture,Coalesce(AppIcon,DefaultProfilePicture))", pageContext, DataContext.GetInstance(), true, true) { MonitorExpression = true }, null, null));

			// profileImage is passed only as the userImage argument; the userImage field is not
			// assigned here.
			CheckPendingSubmissionsStatus(finalLayout, headerInner, showUserImage, profileImage, pageContext);

			return finalLayout;
		}

		/// <summary>
		/// Replaces the children of finalLayout on every call, building new controls each time, so
		/// it can run again after each pop or Resolve tap. Errors win over delays: if any
		/// submission has a fatal error, the red banner is shown even when some are also delayed.
		/// With neither, the normal picture and name header is restored. Any exception is turned
		/// into a toast that shows its message instead of being thrown.
		/// </summary>
		private void CheckPendingSubmissionsStatus(MiracleStackLayout finalLayout, MiracleStackLayout headerInner, bool showUserImage, Image userImage, PageContext pageContext)
		{
			try
			{
				// Delay threshold in seconds, read from the app shell settings.
				int seconds = AppShellConfig.Settings.SyncStatusCheckInterval;

				bool hasErrors = DataContext.Current.PendingSubmissions.Any(x => x.Value.Any(y => y.HasFatalError));
				// A submission counts as delayed when it is not synced, has a queue time, and has
				// been queued longer than the threshold. With a threshold of 3600, one queued 7200
				// seconds ago counts; one whose QueuedOn is still DateTime.MinValue never does.
				bool hasDelayed = DataContext.Current.PendingSubmissions.Any(x => x.Value.Any(y => !y.Synced && y.QueuedOn != DateTime.MinValue && (DateTime.UtcNow - y.QueuedOn).TotalSeconds > seconds));

				// Either flag replaces the header with a banner; when both are set, the error
				// branch below is taken.
				if (hasErrors | hasDelayed)
				{
					Font buttonFont = FontManager.FontByDevice(16, T.DefaultFontName);

					// Button size. The desktop idiom enlarges only the iOS value, to 155 by 45.
					// Android uses 85 by 35 and Windows Phone 100 by 55.
					int iosButtonWidth = 85;
					int iosButtonHeight = 25;
					if (Device.Idiom == TargetIdiom.Desktop)
					{
						iosButtonWidth = 155;
						iosButtonHeight = 45;
					}

					int buttonWidth = Device.OnPlatform(iosButtonWidth, 85, 100);
					int buttonHeight = Device.OnPlatform(iosButtonHeight, 35, 55);

					Image statusImage = new MiracleImage()
					{
						HeightRequest = 48,
						WidthRequest = 48,
						Aspect = Aspect.AspectFit
					};

					MiracleLabel statusLabel = new MiracleLabel()
					{
						Text = "status",
						Font = FontManager.FontByDevice(18, T.DefaultFontName),
						FontTypeFace = T.DefaultFontName,
						TextColor = metaData.NavBarForegroundColor,
						HorizontalOptions = LayoutOptions.StartAndExpand,
						VerticalOptions = LayoutOptions.End,
						HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
						VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
						LineBreakMode = LineBreakMode.WordWrap
					};

					MiracleButton btnResolve = new MiracleButton()
					{
						Text = "Resolve",
						BackgroundColor = T.AccentColor,
						TextColor = T.AccentTextColor,
						HorizontalOptions = LayoutOptions.End,
						VerticalOptions = LayoutOptions.Center,
						Font = buttonFont,
						WidthRequest = buttonWidth,
						HeightRequest = buttonHeight,
						StyleId = "resolveButtonId", AutomationId = "resolveButtonId"
					};

					MiracleStackLayout statusTextLayout = new MiracleStackLayout()
					{
						VerticalOptions = LayoutOptions.Start,
						HorizontalOptions = LayoutOptions.StartAndExpand,
						Orientation = StackOrientation.Vertical
					};
					statusTextLayout.Children.Add(statusLabel);

					MiracleStackLayout statusLayout = new MiracleStackLayout()
					{
						VerticalOptions = LayoutOptions.Start,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						Orientation = StackOrientation.Horizontal,
						Spacing = 15,
						Padding = new Thickness(15, 15, 15, 15)
					};
					statusLayout.Children.Add(statusImage);
					statusLayout.Children.Add(statusTextLayout);
					statusLayout.Children.Add(btnResolve);

					if (hasErrors)
					{
						// The submissions under the "Miscellaneous" key of PendingSubmissions are
						// opened from the error banner, or the errored ones from every key when
						// that key is absent.
						btnResolve.Clicked += (sender, e) =>
						{
							AppEntityDO entity = new AppEntityDO() { Name = "Miscellaneous", DisplayName = "Forms" };
							ObservableCollection<PendingSubmissionDO> submissions;
							if (!DataContext.Current.PendingSubmissions.TryGetValue(entity.Name, out submissions))
								submissions = new ObservableCollection<PendingSubmissionDO>(DataContext.Current.PendingSubmissions.SelectMany(x => x.Value).Where(y => y.HasFatalError));
							OnShowPendingSubmissions(entity, submissions);
						};

						// Red banner: the outer layout, the row and the label all share one
						// background so no header color shows through.
						finalLayout.BackgroundColor = Color.FromHex("#CE1818");
						statusLayout.BackgroundColor = Color.FromHex("#CE1818");
						statusLabel.BackgroundColor = Color.FromHex("#CE1818");
						statusLabel.Text = "Some of your submissions have errors";

						string errorIcon = "Images/outbox-error.png";
						// Android refers to the icon by its resource name instead of the file
						// path.
						if (Device.RuntimePlatform == "Android")
						{
							errorIcon = "outbox_error";
						}
						statusImage.Source = ImageSource.FromFile(errorIcon);
					}
					else if (hasDelayed)
					{
						// Collects the delayed submissions with the same test as hasDelayed.
						// Because that flag was true, the collection is non-empty and the Min call
						// below has at least one element.
						ObservableCollection<PendingSubmissionDO> delayedSubmissions = new ObservableCollection<PendingSubmissionDO>();

						foreach (var pending in DataContext.Current.PendingSubmissions)
						{
							foreach (var submission in pending.Value)
							{
								if (!submission.Synced && submission.QueuedOn != DateTime.MinValue && (DateTime.UtcNow - submission.QueuedOn).TotalSeconds > seconds)
								{
									delayedSubmissions.Add(submission);
								}
							}
						}

						// Age of the oldest delayed submission. If it was queued 156 minutes ago,
						// hours is 2.6, and {1:0} prints it as a whole number: with 4 submissions
						// the text reads "You have 4 forms in Outbox since 3 hours".
						double hours = (DateTime.UtcNow - delayedSubmissions.Min(x => x.QueuedOn)).TotalHours;
						int count = delayedSubmissions.Count;

						// Disables the button while the background ping runs so it cannot be
						// started twice. It then re-runs this method with the same arguments,
						// which shows a fresh banner or restores the normal header.
						btnResolve.Clicked += async (sender, e) =>
						{
							btnResolve.IsEnabled = false;
							UIUtils.ShowToast("Please wait...", "Your Outbox is being processed in the background", Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Success, 2000);

							await AppController.GetInstance().BackgroundServicePing();

							btnResolve.IsEnabled = true;
							CheckPendingSubmissionsStatus(finalLayout, headerInner, showUserImage, userImage, pageContext);
						};

						finalLayout.BackgroundColor = Color.FromHex("#B47D01");
						statusLayout.BackgroundColor = Color.FromHex("#B47D01");
						statusLabel.BackgroundColor = Color.FromHex("#B47D01");
						statusLabel.Text = string.Format("You have {0} forms in Outbox since {1:0} hours", count, hours);

						string warningIcon = "Images/outbox-warning.png";
						if (Device.RuntimePlatform == "Android")
						{
							warningIcon = "outbox_warning";
						}
						statusImage.Source = ImageSource.FromFile(warningIcon);
					}

					// The banner replaces every earlier child, including the picture and the name
					// column.
					finalLayout.Children.Clear();
					finalLayout.Children.Add(statusLayout);
				}
				else
				{
					// No problems found: the navigation bar color comes back, and the header is
					// rebuilt as the optional picture followed by the name column.
					finalLayout.BackgroundColor = metaData.NavBarBackgroundColor;
					finalLayout.Children.Clear();

					if (showUserImage)
					{
						// When no image is passed, a new one showing the default picture is
						// created; it is kept only in the parameter, not in the userImage field.
						if (userImage == null)
						{
							userImage = new MiracleImage()
							{
								Source = pageContext.DefaultProfilePicture,
								HeightRequest = 60,
								WidthRequest = 60,
								Aspect = Aspect.AspectFit
							};
						}

						finalLayout.Children.Add(userImage);
					}

					finalLayout.Children.Add(headerInner);
				}
			}
			catch (Exception ex)
			{
				UIUtils.ShowToast("Error", ex.Message, Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Success, 2000);
			}
		}

		/// <summary>
		/// Does nothing when there is no current page or the current page is a
		/// MiracleDynamicContentPage. Otherwise it opens notifications if the app flagged a
		/// notification click, and rebuilds the category list if OnDisappearing released it.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();

			if (CurrentPage == null || CurrentPage is MiracleDynamicContentPage)
				return;

			if (AppController.GetInstance().NotificationClicked)
			{
				// Started without awaiting, so OnAppearing returns before the handler finishes.
				OnToolbarItemClicked(this, "Notification");
			}

			//rebuild the category list if it was released when the page disappeared
			if (categoryList == null && metaData != null && metaData.CategoryViewType == (int)EnumAppInterfaces.List)
			{
				// The rebuilt list stack is appended to the end of the content, after the header.
				var listStack = GetList(categories, taskScheduler, new Command(async () =>
				{
					await UpdateData();
				},
				() =>
				{
					return true;
				}));

				(cp.Content as MiracleStackLayout).Children.Add(listStack);
			}
		}

		/// <summary>
		/// In list mode the list, its cells and the cached images are released while the page is
		/// hidden. metaData is kept, so the list can be rebuilt when the page appears again.
		/// </summary>
		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			if (CurrentPage == null || CurrentPage is MiracleDynamicContentPage)
				return;

			if (metaData != null && metaData.CategoryViewType == (int)EnumAppInterfaces.List)
			{
				// Closing search first puts the category list stack back into the content, so the
				// removal below finds it there.
				if (searchLayout != null)
				{
					CloseSearchBar(null, null);
				}

				MiracleStackLayout contentLayout = (cp.Content as MiracleStackLayout);

				if (listView != null)
				{
					// The list sits inside the stack built by GetList, so its parent is the view
					// removed from the page.
					contentLayout.Children.Remove(listView.Parent as View);
					listView.ItemTemplate = null;
					listView.Dispose();
					listView = null;
				}

				// Disposes the category views and cells and leaves categoryList null, which
				// OnAppearing checks to rebuild.
				ClearCategoryList();

				// Cached images and search controls are dropped. GetList and GetFormsListView
				// reload the images when they find these fields null.
				rightArrowImageSource = null;
				downloadIconSource = null;
				updateIconSource = null;
				rightArrowSource = null;
				searchField = null;
				searchLayout = null;
				evc = null;
				closeButton = null;
				header = null;
			}
		}

		#region uiTaskScheduler

		/// <summary>
		/// After a pop on UWP in list mode, returning from the child selector, drafts, sync or
		/// notification page rebuilds the list that the push handler removed. On every platform the
		/// header banner is then re-evaluated.
		/// </summary>
		public override void MiracleNavigationPage_Popped(object sender, NavigationEventArgs e)
		{
			base.MiracleNavigationPage_Popped(sender, e);

			if (Device.RuntimePlatform == Device.UWP)
			{
				//if we're showing the category list view (and the page popped was one of the major interfaces), refresh that list.
				if (metaData.CategoryViewType == (int)EnumAppInterfaces.List)
				{
					if (e.Page is CategoryChildSelectorPage ||
						e.Page is ManageDraftsPage ||
						e.Page is ManageSyncPage ||
						e.Page is NotificationPage)
					{
						// GetList replaces categoryList and listView before the check below
						// decides whether the new stack is shown.
						var gridStack = GetList(categories, taskScheduler, new Command(async () =>
																	   {
																		   await UpdateData();
																	   }, 
																	   () =>
																	   {
																		   return true;
																	   }));
						//do not process unless the search query is empty/null
						if (searchField == null || string.IsNullOrEmpty(searchField.Text))
						{
							(cp.Content as MiracleStackLayout).Children.Add(gridStack);
						}

					}
				}
			}

			// The outbox banner of the header, when the page has one, is refreshed after every pop,
			// because drafts, sync and other pages can change the pending submissions.
			if (header != null && finalLayout != null)
				this.CheckPendingSubmissionsStatus(finalLayout, headerInner, showUserImage, userImage, pageContext);
		}

		/// <summary>
		/// On UWP, pushing one of the same four pages in list mode removes and disposes the
		/// category list; MiracleNavigationPage_Popped rebuilds it.
		/// </summary>
		public override void MiracleNavigationPage_Pushed(object sender, NavigationEventArgs e)
		{
			base.MiracleNavigationPage_Pushed(sender, e);

			//unfocus the selection
			if (searchField != null && searchField.IsFocused)
			{
				searchField.Unfocus();
			}

			if (Device.RuntimePlatform == Device.UWP)
			{
				//uwp bugfix
				if (e.Page is CategoryChildSelectorPage ||
					e.Page is ManageDraftsPage ||
					e.Page is ManageSyncPage ||
					e.Page is NotificationPage)
				{
					if (metaData.CategoryViewType == (int)EnumAppInterfaces.List)
					{
						(this.cp.Content as MiracleStackLayout).Children.Remove((listView.Parent as View));
						ClearCategoryList();
						listView.ItemTemplate = null;
						listView.Dispose();
						listView = null;
					}
				}
			}
		}

		/// <summary>
		/// Runs only when an OnCategoryUpdate handler is attached and the server is reachable;
		/// otherwise it just stops the refresh indicator. Exceptions are logged, not rethrown. The
		/// finally block resets IsRefreshing on the main thread, so the pull-to-refresh spinner
		/// stops on every path.
		/// </summary>
		private async Task UpdateData()
		{
			try
			{
				if (OnCategoryUpdate != null)
				{
					if (Reachability.IsServerReachable())
					{
						AppController ap = AppController.GetInstance();

						var result = await OnCategoryUpdate(lastUpdatedKey);

						if (result)
						{
							// The old views are disposed before RefreshTableView builds new ones
							// from the categories collection.
							ClearCategoryList();

							RefreshTableView();
						}
					}
				}
			}
			catch(Exception e)
			{
				log.warn("Error occured while updating data on category page", e);
			}
			finally
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					if (listView != null)
						listView.IsRefreshing = false;
				});
			}
		}

		//reloads the category list when new data is available.
		private void RefreshTableView()
		{
			// All rebuilding runs on the main thread. A category is kept only when its Visible
			// permission is granted and Active is true, so an inactive category is skipped even
			// when it is visible.
			Device.BeginInvokeOnMainThread(() =>
			{
				categoryList = new List<CategoryView>();
				categoryViewCells = new List<MiracleCategoryViewCell>();

				foreach (var cat in categories)
				{
					if (PermissionManager.GetAllowedPermissionTypes(cat.Permissions, DataContext.GetInstance())[PermissionType.Visible] && cat.Active == true)
						categoryList.Add(new CategoryView(cat, taskScheduler));
				}

				if (metaData != null)
				{
					if (metaData.CategoryViewType == (int)EnumAppInterfaces.List)
					{
						if (listView != null)
						{
							// Clearing ItemsSource first detaches the disposed views before the
							// new list is assigned.
							listView.ItemsSource = null;
							listView.ItemsSource = categoryList;
							listView.IsRefreshing = false;
						}
					}
					else
					{
						// In grid mode the old scroll view is removed and a new grid is appended
						// at the end of the content; GetGrid also points gridView at the new
						// scroll view.
						if (gridView != null)
						{
							//remove and add the refreshed grid
							var tmpFinalLayout = (this.cp.Content as MiracleStackLayout);
							tmpFinalLayout.Children.Remove(gridView);
							tmpFinalLayout.Children.Add(GetGrid(categories, taskScheduler));
						}
					}

				}
			});
		}

		/// <summary>
		/// Disposes every CategoryView and cell, then leaves both categoryList and
		/// categoryViewCells null and empties the list's items so no disposed view stays bound.
		/// Repeated calls find null fields and skip the loops.
		/// </summary>
		private void ClearCategoryList()
		{
			if (categoryList != null)
			{
				foreach (var catItem in categoryList)
				{
					catItem.Dispose();
				}

				categoryList.Clear();
			}

			categoryList = null;

			if (categoryViewCells != null)
			{
				foreach (var catCellItem in categoryViewCells)
				{
					catCellItem.Dispose();
				}

				categoryViewCells.Clear();
				categoryViewCells = null;
			}

			if (listView != null)
			{
				listView.ItemsSource = null;			            
			}
		}

		/// <summary>
		/// Builds three colored circles side by side, with a stack of count and caption laid over
		/// each one. The counts start as "8" and are bound to the number of the logged-in user's
		/// tasks with status Complete, Inactive and Overdue.
		/// </summary>
		public Layout GetStatsPanel(ObservableCollection<AppCategoryDO> categories, PageContext pageContext)
		{
			const int maxSize = 150;
			const float divideFactor = 3;

			MiracleImage earlyCircle = new MiracleImage()
			{
				Aspect = Aspect.AspectFit,
				Source = Device.OnPlatform(
					ImageSource.FromFile("Images/greenCircle.png"),
					ImageSource.FromFile("greenCircle"),
					ImageSource.FromFile("Images/greenCircle.png"))
			};
			MiracleImage withinCircle = new MiracleImage()
			{
				Aspect = Aspect.AspectFit,
				Source = Device.OnPlatform(
					ImageSource.FromFile("Images/orangeCircle.png"),
					ImageSource.FromFile("orangeCircle"),
					ImageSource.FromFile("Images/orangeCircle.png"))
			};
			MiracleImage overdueCircle = new MiracleImage()
			{
				Aspect = Aspect.AspectFit,
				Source = Device.OnPlatform(
					ImageSource.FromFile("Images/redCircle.png"),
					ImageSource.FromFile("redCircle"),
					ImageSource.FromFile("Images/redCircle.png"))
			};


			MiracleLabel doneTaskCount = new MiracleLabel()
			{
				Text = "8",
				Font = Xamarin.Forms.Font.SystemFontOfSize(48, Xamarin.Forms.FontAttributes.Bold),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.EndAndExpand,
				TextColor = Color.FromHex("8bc53e")
			};

			MiracleLabel doneTaskLabel = new MiracleLabel()
			{
				Text = "Completed",
				Font = Xamarin.Forms.Font.SystemFontOfSize(12),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				TextColor = Color.FromHex("8bc53e")
			};

			MiracleStackLayout doneStack = new MiracleStackLayout()
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical
			};
			doneStack.Children.Add(doneTaskCount);
			doneStack.Children.Add(doneTaskLabel);

			MiracleLabel activeTaskCount = new MiracleLabel()
			{
				Text = "8",
				Font = Xamarin.Forms.Font.SystemFontOfSize(48, Xamarin.Forms.FontAttributes.Bold),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.EndAndExpand,
				TextColor = Color.FromHex("ff9600")
			};

			MiracleLabel activeTaskLabel = new MiracleLabel()
			{
				Text = "Inactive",
				Font = Xamarin.Forms.Font.SystemFontOfSize(12),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				TextColor = Color.FromHex("ff9600")
			};

			MiracleStackLayout activeStack = new MiracleStackLayout()
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical
			};
			activeStack.Children.Add(activeTaskCount);
			activeStack.Children.Add(activeTaskLabel);

			MiracleLabel pendingTaskCount = new MiracleLabel()
			{
				Text = "8",
				Font = Xamarin.Forms.Font.SystemFontOfSize(48, Xamarin.Forms.FontAttributes.Bold),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.EndAndExpand,
				TextColor = Color.FromHex("a70020")
			};

			MiracleLabel pendingTaskLabel = new MiracleLabel()
			{
				Text = "Overdue",
				Font = Xamarin.Forms.Font.SystemFontOfSize(12),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				TextColor = Color.FromHex("a70020")
			};

			MiracleStackLayout pendingStack = new MiracleStackLayout()
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical
			};
			pendingStack.Children.Add(pendingTaskCount);
			pendingStack.Children.Add(pendingTaskLabel);

			MiracleRelativeLayout statLayout = new MiracleRelativeLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.CenterAndExpand,
			};

			//completed circle
			statLayout.Children.Add(earlyCircle,
				Constraint.Constant(0), Constraint.Constant(0),
				Constraint.RelativeToParent((parent) =>
				{
					// Each circle's side is a third of the width of statLayout's parent, capped at
					// 150. A parent 360 wide gives 120; one 600 wide gives 150.
					return Math.Min(maxSize, (parent.Parent as Layout).Width / divideFactor);
				}),
				Constraint.RelativeToParent((parent) =>
				{
					return Math.Min(maxSize, (parent.Parent as Layout).Width / divideFactor);
				})
			);

			// Each text stack takes the exact position and size of the circle it covers.
			statLayout.Children.Add(doneStack,
				Constraint.RelativeToView(earlyCircle, (parent, sibling) =>
					{
						return sibling.X;
					}),
				Constraint.RelativeToView(earlyCircle, (parent, sibling) =>
					{
						return sibling.Y;
					}),
				Constraint.RelativeToView(earlyCircle, (parent, sibling) =>
					{
						return sibling.Width;
					}),
				Constraint.RelativeToView(earlyCircle, (parent, sibling) =>
					{
						return sibling.Height;
					})
			);

			// The circles are chained left to right: each starts where the previous one ends, at
			// the same top.
			statLayout.Children.Add(withinCircle,
				Constraint.RelativeToView(earlyCircle, (parent, sibling) =>
					{
						return sibling.X + sibling.Width;
					}
				),
				Constraint.Constant(0),
				Constraint.RelativeToParent((parent) =>
				{
					return Math.Min(maxSize, (parent.Parent as Layout).Width / divideFactor);
				}),
				Constraint.RelativeToParent((parent) =>
				{
					return Math.Min(maxSize, (parent.Parent as Layout).Width / divideFactor);
				})
			);

			statLayout.Children.Add(activeStack,
				Constraint.RelativeToView(withinCircle, (parent, sibling) =>
					{
						return sibling.X;
					}),
				Constraint.RelativeToView(withinCircle, (parent, sibling) =>
					{
						return sibling.Y;
					}),
				Constraint.RelativeToView(withinCircle, (parent, sibling) =>
					{
						return sibling.Width;
					}),
				Constraint.RelativeToView(withinCircle, (parent, sibling) =>
					{
						return sibling.Height;
					})
			);

			statLayout.Children.Add(overdueCircle,
				Constraint.RelativeToView(withinCircle, (parent, sibling) =>
					{
						return sibling.X + sibling.Width;
					}
				),
				Constraint.Constant(0),
				Constraint.RelativeToParent((parent) =>
				{
					return Math.Min(maxSize, (parent.Parent as Layout).Width / divideFactor);
				}),
				Constraint.RelativeToParent((parent) =>
				{
					return Math.Min(maxSize, (parent.Parent as Layout).Width / divideFactor);
				})
			);

			statLayout.Children.Add(pendingStack,
				Constraint.RelativeToView(overdueCircle, (parent, sibling) =>
					{
						return sibling.X;
					}),
				Constraint.RelativeToView(overdueCircle, (parent, sibling) =>
					{
						return sibling.Y;
					}),
				Constraint.RelativeToView(overdueCircle, (parent, sibling) =>
					{
						return sibling.Width;
					}),
				Constraint.RelativeToView(overdueCircle, (parent, sibling) =>
					{
						return sibling.Height;
					})
			);

			// Each count is the number of Task entities whose assignee's LoginID equals the
			// current login's and whose TaskStatus equals the given value, formatted with "{0}".
			activeTaskCount.SetBinding(MiracleLabel.TextProperty, new Binding(".", BindingMode.Default, evc, new ExpressionData("Entity[Task].FindAll([AssigneeEmployee][LoginID]=Login.LoginID & [TaskStatus]='Inactive').Count", pageContext, DataContext.GetInstance(), true, true), "{0}",null));
			doneTaskCount.SetBinding(MiracleLabel.TextProperty, new Binding(".", BindingMode.Default, evc, new ExpressionData("Entity[Task].FindAll([AssigneeEmployee][LoginID]=Login.LoginID & [TaskStatus]='Complete').Count", pageContext, DataContext.GetInstance(), true, true), "{0}", null));
			pendingTaskCount.SetBinding(MiracleLabel.TextProperty, new Binding(".", BindingMode.Default, evc, new ExpressionData("Entity[Task].FindAll([AssigneeEmployee][LoginID]=Login.LoginID & [TaskStatus]='Overdue').Count", pageContext, DataContext.GetInstance(), true, true), "{0}", null));

			MiracleRelativeLayout childLayout = new MiracleRelativeLayout
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Start,
			};

			childLayout.Children.Add(statLayout,
				Constraint.RelativeToParent((parent) =>
				{
					// Centers the row of three circles. At width 600 the side is 150, the row 450,
					// and the left offset (600 - 450) / 2 = 75; at width 360 the side is 120 and
					// the offset is 0.
					return (parent.Width - Math.Min(maxSize, parent.Width / divideFactor) * 3) / 2;
				}),
				Constraint.Constant(0),
				Constraint.RelativeToParent((parent) =>
				{
					return Math.Min(maxSize, parent.Width / divideFactor) * 3;
				}),
				Constraint.RelativeToParent((parent) =>
				{
					return Math.Min(maxSize, parent.Width / divideFactor);
				})
			);

			return childLayout;

		}

		/// <summary>
		/// Shows the same three task counts as GetStatsPanel, but as a horizontal row of colored
		/// boxes with white numbers and colored captions beneath them.
		/// </summary>
		public Layout GetStatsBarPanel(List<AppCategoryDO> categories, PageContext pageContext)
		{
			MiracleLabel doneTaskCount = new MiracleLabel()
			{
				Text = "8",
				Font = Xamarin.Forms.Font.SystemFontOfSize(48, Xamarin.Forms.FontAttributes.Bold),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center
			};

			MiracleStackLayout doneCountStack = new MiracleStackLayout()
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Orientation = StackOrientation.Vertical,
				BackgroundColor = Color.FromHex("5CA200"),
				Spacing = 0,
				Padding = new Thickness(5, 5, 5, 5)
			};
			doneCountStack.Children.Add(doneTaskCount);

			MiracleLabel doneTaskLabel = new MiracleLabel()
			{
				Text = "Completed",
				Font = Xamarin.Forms.Font.SystemFontOfSize(14),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				TextColor = Color.FromHex("5CA200"),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center
			};

			MiracleStackLayout doneStack = new MiracleStackLayout()
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Orientation = StackOrientation.Vertical,
				Spacing = 0
			};
			doneStack.Children.Add(doneCountStack);
			doneStack.Children.Add(doneTaskLabel);

			MiracleLabel activeTaskCount = new MiracleLabel()
			{
				Text = "8",
				Font = Xamarin.Forms.Font.SystemFontOfSize(48, Xamarin.Forms.FontAttributes.Bold),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center
			};

			MiracleStackLayout activeCountStack = new MiracleStackLayout()
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Orientation = StackOrientation.Vertical,
				BackgroundColor = Color.FromHex("F99401"),
				Spacing = 0,
				Padding = new Thickness(5, 5, 5, 5)
			};
			activeCountStack.Children.Add(activeTaskCount);

			MiracleLabel activeTaskLabel = new MiracleLabel()
			{
				Text = "Inactive",
				Font = Xamarin.Forms.Font.SystemFontOfSize(14),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				TextColor = Color.FromHex("F99401"),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center
			};

			MiracleStackLayout activeStack = new MiracleStackLayout()
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Orientation = StackOrientation.Vertical,
				Spacing = 0
			};
			activeStack.Children.Add(activeCountStack);
			activeStack.Children.Add(activeTaskLabel);

			MiracleLabel pendingTaskCount = new MiracleLabel()
			{
				Text = "8",
				Font = Xamarin.Forms.Font.SystemFontOfSize(48, Xamarin.Forms.FontAttributes.Bold),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center
			};

			MiracleStackLayout pendingCountStack = new MiracleStackLayout()
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Orientation = StackOrientation.Vertical,
				Spacing = 0,
				Padding = new Thickness(5, 5, 5, 5),
				BackgroundColor = Color.FromHex("C5060C")
			};
			pendingCountStack.Children.Add(pendingTaskCount);

			MiracleLabel pendingTaskLabel = new MiracleLabel()
			{
				Text = "Overdue",
				Font = Xamarin.Forms.Font.SystemFontOfSize(14),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				TextColor = Color.FromHex("C5060C"),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center
			};

			MiracleStackLayout pendingStack = new MiracleStackLayout()
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Orientation = StackOrientation.Vertical,
				Spacing = 0
			};
			pendingStack.Children.Add(pendingCountStack);
			pendingStack.Children.Add(pendingTaskLabel);

			// Same expressions as in GetStatsPanel, so both panels show identical numbers.
			activeTaskCount.SetBinding(MiracleLabel.TextProperty, new Binding(".", BindingMode.Default, evc, new ExpressionData("Entity[Task].FindAll([AssigneeEmployee][LoginID]=Login.LoginID & [TaskStatus]='Inactive').Count", pageContext, DataContext.GetInstance(), true, true), "{0}", null));
			doneTaskCount.SetBinding(MiracleLabel.TextProperty, new Binding(".", BindingMode.Default, evc, new ExpressionData("Entity[Task].FindAll([AssigneeEmployee][LoginID]=Login.LoginID & [TaskStatus]='Complete').Count", pageContext, DataContext.GetInstance(), true, true), "{0}", null));
			pendingTaskCount.SetBinding(MiracleLabel.TextProperty, new Binding(".", BindingMode.Default, evc, new ExpressionData("Entity[Task].FindAll([AssigneeEmployee][LoginID]=Login.LoginID & [TaskStatus]='Overdue').Count", pageContext, DataContext.GetInstance(), true, true), "{0}", null));

			MiracleStackLayout childLayout = new MiracleStackLayout()
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Spacing = 10,
				Padding = new Thickness(10, 10, 10, 10)
			};

			childLayout.Children.Add(doneStack);
			childLayout.Children.Add(activeStack);
			childLayout.Children.Add(pendingStack);

			childLayout.Orientation = StackOrientation.Horizontal;
			return childLayout;
		}
		
		#endregion

		#region formsListView
		/// <summary>
		/// Icons shared by every search-result cell; loaded on first use in GetFormsListView and
		/// dropped in OnDisappearing.
		/// </summary>
		private ImageSource downloadIconSource;
		private ImageSource updateIconSource;
		private ImageSource rightArrowSource;

		/// <summary>
		/// Results list shown in place of the category view while the search text is non-empty, and
		/// null otherwise.
		/// </summary>
		private MiracleListView formsListView;
		private List<MiracleCategoryItemsListViewCell> categoryItemListViewCells = new List<MiracleCategoryItemsListViewCell>();
		/// <summary>
		/// Re-entry guard for result taps: while non-null, further taps are ignored.
		/// </summary>
		private CategoryChildSelectorPage.CategoryPageItemView tappedItem;

		/// <summary>
		/// Builds the results list over categoryItemListChildren with pull-to-refresh turned off.
		/// Its row height is 50 scaled by SizeManager, and its empty message appears when nothing
		/// matches. ResetListView calls it on the first non-empty search.
		/// </summary>
		private MiracleListView GetFormsListView()
		{
			if (downloadIconSource == null)
				downloadIconSource = Device.OnPlatform(ImageSource.FromFile("Images/icon_download.png"), ImageSource.FromFile("icon_download"), ImageSource.FromFile("Images/icon_download.png"));

			if (updateIconSource == null)
				updateIconSource = Device.OnPlatform(ImageSource.FromFile("Images/icon_update.png"), ImageSource.FromFile("icon_update"), ImageSource.FromFile("Images/icon_update.png"));

			if (rightArrowSource == null)
				rightArrowSource = Device.OnPlatform(ImageSource.FromFile("Images/icon_rightArrow.png"), ImageSource.FromFile("icon_rightArrow"), ImageSource.FromFile("Images/icon_rightArrow.png"));

			formsListView = new MiracleListView()
			{
				ItemsSource = categoryItemListChildren,
				RowHeight = (int)SizeManager.PixelsByDevice(50),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromHex("#EFEFEF"),
				IsPullToRefreshEnabled = false,  //no need for it here because refreshing is already available
				EmptyMessage = "NO MATCHES WERE FOUND IN THE APP.",
				ItemTemplate = new DataTemplate(() =>
				{
					return new MiracleCategoryItemsListViewCell(downloadIconSource, updateIconSource, rightArrowSource);
				})
			};

			formsListView.ItemTapped += formsListView_ItemTapped;

			return formsListView;
		}

		/// <summary>
		/// Taps arriving while an earlier tap is still being handled are ignored. The tapped item
		/// is updated after the ChildSelected handler returns. The finally block clears the guard
		/// and the selection, so the same row can be tapped again.
		/// </summary>
		private async void formsListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			if (tappedItem == null)
			{
				try
				{
					var item = e.Item as CategoryChildSelectorPage.CategoryPageItemView;
					tappedItem = item;

					if (ChildSelected != null)
						await ChildSelected(this, new CategoryChildSelectorPage.CategoryChildSelectionEventArgs() { Category = tappedItem.CategoryDO, CategoryPage = item.CategoryPageDO });

					item.Update();
				}
				finally
				{
					tappedItem = null;
					((ListView)sender).SelectedItem = null;
				}
			}
		}
		#endregion

		#region SearchComponent Methods

		/// <summary>
		/// Rebuilds the search results from all categories for the given text. For a non-empty
		/// filter, the first call swaps the category view out for the results list; an empty filter
		/// swaps it back and disposes the results list. For example, "ins" matches pages titled
		/// "Inspection" and "Daily Inspection" in any visible, active category.
		/// </summary>
		private void ResetListView(string filterCategory)
		{
			// The cells in categoryItemListViewCells are disposed and that list emptied before the
			// results are rebuilt.
			foreach (var catCellItem in categoryItemListViewCells)
			{
				catCellItem.Dispose();
			}

			categoryItemListViewCells.Clear();
			categoryItemListChildren.Clear();

			//reset the listview content with the search terms.
			if (!String.IsNullOrEmpty(filterCategory))
			{
				//filter it
				foreach (var category in categories)
				{
					// A category must be visible and active, and each page must be visible and
					// pass its own Visible permission.
					if (PermissionManager.GetAllowedPermissionTypes(category.Permissions, DataContext.GetInstance())[PermissionType.Visible] && category.Active == true)
					{
						foreach (var categorypageDO in category.Pages)
						{							
							if (categorypageDO.IsVisible && PermissionManager.GetAllowedPermissionTypes(categorypageDO.Permissions, DataContext.GetInstance())[PermissionType.Visible])
							{
								//filter content
								if (categorypageDO.PageTitle.ToLower().Contains(filterCategory.ToLower()) &&
								    !categoryItemListChildren.Any(cat => cat.CategoryPageDO.PageID == categorypageDO.PageID))
								{
									categoryItemListChildren.Add(new CategoryChildSelectorPage.CategoryPageItemView(metaData, categorypageDO, category, darkTitleColor, lightTitleColor));
								}
							}
						}
					}
				}

				// First non-empty search: the category list stack or the grid is taken off, and
				// the results' empty-message view and the list are appended.
				if (formsListView == null)
				{
					formsListView = GetFormsListView();

					MiracleStackLayout finalLayout = (this.cp.Content as MiracleStackLayout);

					if (listView != null)
					{
						finalLayout.Children.Remove((listView.Parent as View));
					}
					else if (gridView != null)
					{
						finalLayout.Children.Remove(gridView);
					}

					finalLayout.Children.Add(formsListView.emptyView);
					finalLayout.Children.Add(formsListView);
					
				}

				// categoryItemListChildren is a plain List and raises no change notifications, so
				// the source is cleared and reassigned to make the list re-read it.
				formsListView.ItemsSource = null;
				formsListView.ItemsSource = categoryItemListChildren;

			}
			else
			{
				//return to normal categories view
				if (formsListView != null)
				{
					MiracleStackLayout finalLayout = (this.cp.Content as MiracleStackLayout);

					finalLayout.Children.Remove(formsListView.emptyView);
					finalLayout.Children.Remove(formsListView);

					// List mode re-adds the stack that still holds listView; grid mode builds a
					// fresh grid instead.
					if (listView != null)
					{
						finalLayout.Children.Add((listView.Parent as View));
					}
					else if (gridView != null)
					{
						gridView = null;
						finalLayout.Children.Add(GetGrid(categories, taskScheduler));
					}

					// The results list is disposed and nulled, so the next search builds it again.
					formsListView.Dispose();
					formsListView = null;
				}
			}
		}
		#endregion

		/// <summary>
		/// Fills the categoryList, categoryViewCells and listView fields, keeping only categories
		/// that are visible and active. Returns a stack holding the empty-message view and the
		/// list; other methods remove and re-add listView.Parent, which is this stack.
		/// </summary>
		public MiracleStackLayout GetList(ObservableCollection<AppCategoryDO> categoryDOs, TaskScheduler uiTaskScheduler, Command updateCommand)
		{
			categoryList = new List<CategoryView>();
			categoryViewCells = new List<MiracleCategoryViewCell>(); //must maintain a list of cells for proper handling of memory (use when app changes leading to idd problems when recycling)

			foreach (var cat in categoryDOs)
			{
				if (PermissionManager.GetAllowedPermissionTypes(cat.Permissions, DataContext.GetInstance())[PermissionType.Visible] && cat.Active == true)
					categoryList.Add(new CategoryView(cat, uiTaskScheduler));
			}

			// The arrow image is loaded once and shared by every cell.
			if (rightArrowImageSource == null)
				rightArrowImageSource = Device.OnPlatform(ImageSource.FromFile("Images/icon_rightArrow.png"), ImageSource.FromFile("icon_rightArrow"), ImageSource.FromFile("Images/icon_rightArrow.png"));

			listView = new MiracleListView
            {
                ItemsSource = categoryList,
                RowHeight = (int)SizeManager.PixelsByDevice(75),
                HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				IsPullToRefreshEnabled = true,
				RefreshCommand = updateCommand,
				EmptyMessage = "NO CATEGORY DEFINED",
                ItemTemplate = new DataTemplate(() =>
                {
					return new MiracleCategoryViewCell(rightArrowImageSource);
                })
            };

            // Uses selectedCategory as a guard, and opens the category only when its Enabled
            // permission is granted; otherwise an access-denied toast is shown. The selection is
            // cleared after the await inside the try, while the finally only resets the guard.
            listView.ItemTapped += async (object sender, ItemTappedEventArgs e) =>
            {
                //the search page is popping, so this click is considered null.
                if (selectedCategory == null)

                {
                    try
                    {
                        CategoryView selectedView = (CategoryView)e.Item;
                        selectedCategory = selectedView.CategoryDO;

						if (PermissionManager.GetAllowedPermissionTypes(selectedView.CategoryDO.Permissions, DataContext.GetInstance())[PermissionType.Enabled] == true)
                            await OnCategoryClicked(selectedView.CategoryDO, this);
                        else
                            await UIUtils.ShowToastAsync("Access Denied", "You don't have permission to access this category.", Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error);

                        ((ListView)sender).SelectedItem = null;
                    }
                    finally
                    {
                        selectedCategory = null;
                    }
                }
            };

            MiracleStackLayout mainLayout = new MiracleStackLayout()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(5, 1, 5, 1)
			};

            mainLayout.Children.Add(listView.emptyView);
            mainLayout.Children.Add(listView);

            return mainLayout;
        }

        /// <summary>
        /// Lays out the visible, active categories as icon-and-caption tiles in three equal
        /// columns, wrapped in a scroll view that is stored in gridView. A refresh icon is placed
        /// in the last column of the last used row.
        /// </summary>
        public View GetGrid(ObservableCollection<AppCategoryDO> categoryDOs, TaskScheduler uiTaskScheduler)
        {
			List<CategoryView> catValues = new List<CategoryView>();
			int icount = 0;

            foreach (var cat in categoryDOs)
            {
				if (PermissionManager.GetAllowedPermissionTypes(cat.Permissions, DataContext.GetInstance())[PermissionType.Visible] && cat.Active == true)
                {
					catValues.Add(new CategoryView(cat, uiTaskScheduler));
                    icount++;
                }
            }

            int numCols = 3, x = 0, y = 0;
            // Number of row definitions: the visible count divided by 3, rounded down. Seven
            // categories give 2.
            icount = icount / numCols;

            RowDefinitionCollection rows = new RowDefinitionCollection();
            ColumnDefinitionCollection cols = new ColumnDefinitionCollection();

            for (int i = 0; i < icount; i++)
            {
                rows.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }
            for (int i = 0; i < numCols; i++)
            {
                cols.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }


            MiracleGrid gridStack = new MiracleGrid()
            {
                RowSpacing = 50,
                ColumnSpacing = 10,
                Padding = new Thickness(10, 10, 10, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions = cols,
                RowDefinitions = rows
            };

            for (int i = 0; i < catValues.Count; i++)
            {
                CategoryView appCategory = catValues[i];			
				
                MiracleImage catImage = new MiracleImage()
                {
                    Source = appCategory.Icon,
                    Aspect = Aspect.AspectFill,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    IsClickable = false,
                    HeightRequest = 100,
                    WidthRequest = 100,
					StyleId = "imageButtonId", AutomationId = "imageButtonId"
                };

                MiracleLabel catLabel = new MiracleLabel()
                {
                    Text = appCategory.CategoryDO.CategoryName.ToUpper(),
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = T.LightTextColor,
                    Font = FontManager.FontByDevice(14, T.DefaultFontName),
					FontTypeFace = T.DefaultFontName,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
					StyleId = "catLabelId", AutomationId = "catLabelId"
                };

				var btnLayout = new MiracleStackLayout();
                btnLayout.Children.Add(catImage);
                btnLayout.Children.Add(catLabel);
				btnLayout.StyleId = "btnLayoutId";
				btnLayout.AutomationId = "btnLayoutId";

				MiracleStackLayout middleLayout = btnLayout;

                // A tile tap follows the same guard and Enabled-permission rules as a list tap.
                middleLayout.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(async () =>
                    {
                        //the search page is popping, so this click is considered null.
                        if (selectedCategory == null)
                        {
                            try
                            {

                                selectedCategory = appCategory.CategoryDO;

								if (PermissionManager.GetAllowedPermissionTypes(appCategory.CategoryDO.Permissions, DataContext.GetInstance())[PermissionType.Enabled] == true)
                                    await OnCategoryClicked(appCategory.CategoryDO, this);
                                else
                                    await UIUtils.ShowToastAsync("Access Denied", "You don't have permission to access this category.", Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error);
                            }
                            finally
                            {
                                selectedCategory = null;
                            }
                        }
                    })
                });

                // Tiles fill rows left to right. With 7 categories the cells are (0,0), (1,0),
                // (2,0), (0,1), (1,1), (2,1) and (0,2). The position is not advanced after the
                // last tile, so y ends on that tile's row.
                gridStack.Children.Add(middleLayout, x, y);

                if (i < catValues.Count - 1)
                {
                    // At the last column x is set to -1, so the increment below wraps it to 0 on
                    // the next row.
                    if (x == numCols - 1)
                    {
                        x = -1;
                        y++;
                    }

                    x++;
                }
            }

			
			// Tapping the refresh icon shows a loader, awaits UpdateData, then hides the loader.
			ImageSource refreshIconSource = ImageSource.FromFile(Device.OnPlatform("Images/icon_syncgrey.png", "icon_syncgrey", "Images/icon_syncgrey.png"));
			MiracleImage refreshIconImg = new MiracleImage()
			{
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.End,
				Source = refreshIconSource,
				HeightRequest = 25,
				WidthRequest = 25,
				Aspect = Aspect.AspectFit,
				StyleId = "refreshImageId", AutomationId = "refreshImageId"
			};

			refreshIconImg.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(async () =>
				{						
					//show a loader while updating
					IDialogs dialogs = Resolver.Resolve<IDialogs>();

					dialogs.ShowLoader("category update", "updating...", -1);

					await UpdateData();

					dialogs.HideLoader();

					dialogs = null;
				})
			});

			// Goes in column 2 of the last tile's row. With 7 tiles that cell, (2,2), is empty;
			// with 6 tiles the icon shares cell (2,1) with the sixth tile.
			gridStack.Children.Add(refreshIconImg, numCols - 1, y);

            // RefreshTableView and ResetListView remove this scroll view, not the inner grid, when
            // they swap the grid out.
            gridView = new MiracleScrollView
            {
                Content = gridStack
            };

			return gridView;
        }
    }
}

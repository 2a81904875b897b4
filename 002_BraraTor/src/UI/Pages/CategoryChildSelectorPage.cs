/*
 * Shows the pages of one app category as a searchable, refreshable list, keeping only pages that
 * are visible and pass the Visible permission check. Each page becomes a CategoryPageItemView
 * whose Update method works out download and update flags from the metadata. The list is sorted so
 * pages already on the device come first. Typing in the search field rebuilds the list from
 * category.Pages. Pull-to-refresh and the toolbar button call UpdateData, which can fetch new
 * metadata through OnCategoryPageUpdate and then rebuild. A tap raises ChildSelected, waits for
 * it, and then re-runs Update on the tapped item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Miracle.Expressions;
using BraraTor.BL;
using BraraTor.Config;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Logging;
using BraraTor.Security;
using BraraTor.Transport;
using BraraTor.UI.Utils;
using BraraTor.UI.Controls;

using MiracleButton = BraraTor.UI.Controls.MiracleButton;
using MiracleEntry = BraraTor.UI.Controls.MiracleEntry;
using BraraTor.MMPServiceClient;
using LayoutOptions = Xamarin.Forms.LayoutOptions;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Controls.Custom.Cell;

namespace BraraTor.UI.Pages
{
	public class CategoryChildSelectorPage : MiracleContentPage
	{
		/// <summary>
		/// One logger shared by every instance; UpdateData uses it to log warnings instead of
		/// letting exceptions escape.
		/// </summary>
		private static BraraTor.Logging.Logger log = BraraTor.Logging.Logger.GetInstance("CategoryChildSelectorPage");
		/// <summary>
		/// Carries the category shown on this page and the category page the user tapped to
		/// ChildSelected subscribers.
		/// </summary>
		public class CategoryChildSelectionEventArgs : System.EventArgs
		{
			public AppCategoryDO Category { get; set; }

			public AppCategoryPageDO CategoryPage { get; set;}

		}
		/// <summary>
		/// Returns a Task so listView_ItemTapped can await the subscriber before it refreshes the
		/// item; with several subscribers, invoking the multicast delegate returns only the last
		/// subscriber's task.
		/// </summary>
		public delegate Task ChildSelectedDelegate(object sender, CategoryChildSelectionEventArgs args);
		public event ChildSelectedDelegate ChildSelected;

		/// <summary>
		/// Replaced in UpdateData by the matching category from freshly fetched metadata.
		/// </summary>
		AppCategoryDO category;
		AppMetaDataDO metaData;

		MiracleListView listView;
		/// <summary>
		/// Backing list for the list view's ItemsSource; each rebuild assigns a new sorted list
		/// rather than sorting in place.
		/// </summary>
		List<CategoryPageItemView> children;
    
		/// <summary>
		/// Non-null while a tap is being handled, so further taps are ignored until the awaited
		/// handler finishes.
		/// </summary>
		CategoryPageItemView tappedItem;
		/// <summary>
		/// Passed as the second argument to OnCategoryPageUpdate on each server refresh.
		/// </summary>
		const string lastUpdatedKey = "CategoryChildSelectorPage";

		Xamarin.Forms.ImageSource downloadIconSource;
		Xamarin.Forms.ImageSource updateIconSource;
		Xamarin.Forms.ImageSource rightArrowSource;

		/// <summary>
		/// Cells here are disposed and cleared on every rebuild in UpdateData and again in
		/// OnDestroy.
		/// </summary>
		List<MiracleCategoryItemsListViewCell> cells;

		Color darkTitleColor, lightTitleColor;
		public CategoryChildSelectorPage(AppMetaDataDO metaData, AppCategoryDO category)
		{
			children = new List<CategoryPageItemView>();
			cells = new List<MiracleCategoryItemsListViewCell>();
			this.category = category;
			this.metaData = metaData;
			darkTitleColor = T.NormalTextColor;
			lightTitleColor = T.VeryLightTextColor;
			Color bgColor = T.DarkBackgroundColor;

			// Device.OnPlatform takes the iOS, Android and Windows Phone values in that order;
			// Android uses a resource name with no folder or extension.
			downloadIconSource = Device.OnPlatform<ImageSource>(ImageSource.FromFile("Images/icon_download.png"), ImageSource.FromFile("icon_download"), ImageSource.FromFile("Images/icon_download.png"));
			updateIconSource = Device.OnPlatform<ImageSource>(ImageSource.FromFile("Images/icon_update.png"), ImageSource.FromFile("icon_update"), ImageSource.FromFile("Images/icon_update.png"));
			rightArrowSource = Device.OnPlatform<ImageSource>(ImageSource.FromFile("Images/icon_rightArrow.png"), ImageSource.FromFile("icon_rightArrow"), ImageSource.FromFile("Images/icon_rightArrow.png"));

      // A page is listed only if its IsVisible flag is set and the permission manager grants
      // Visible for the current data context.
      foreach (AppCategoryPageDO categorypageDO in category.Pages) {
        if (categorypageDO.IsVisible && PermissionManager.GetAllowedPermissionTypes(categorypageDO.Permissions, DataContext.GetInstance(false))[PermissionType.Visible])
          children.Add(this.MakeItemView(metaData, categorypageDO));
      }
      // OrderBy on a bool puts false before true, so downloaded pages come first, then PageOrder
      // ascending; e.g. A(order 2, local), B(order 1, needs download), C(order 3, local) sorts to
      // A, C, B.
      children = new List<CategoryPageItemView>(children.OrderBy(x => x.NeedsDownload).ThenBy(x => x.CategoryPageDO.PageOrder));
			// Pull-to-refresh calls UpdateData with its default argument, which takes the
			// server-sync path.
			listView = new MiracleListView
			{
        ItemsSource = children,
        RowHeight = (int)SizeManager.PixelsByDevice(50),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = bgColor,
				IsPullToRefreshEnabled = true,
				RefreshCommand = new Command(() => { this.UpdateData(); }, () => true),
        EmptyMessage = "NO MATCHES FOUND. TRY SEARCHING FROM THE MAIN PAGE.",
        StyleId = "listViewId",
        AutomationId = "listViewId",
    ItemTemplate = new DataTemplate(() =>
     {
      // Every cell gets the same three icon sources, so they are loaded once per page, not once
      // per row.
      MiracleCategoryItemsListViewCell cell = new MiracleCategoryItemsListViewCell(downloadIconSource, updateIconSource, rightArrowSource)
      {
       StyleId = "listViewCellId",
       AutomationId = "listViewCellId",
      };

      return cell;
     })
			};

			Title = category.CategoryName;
			BackgroundColor = bgColor;
			Padding = new Thickness(0, Device.OnPlatform(0, 0, 0), 0, 0);

			// Built before Content is assigned because the search strip is the first child of the
			// outer layout.
			searchLayout = GetSearchLayout();
			Content = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Children =
				{
          searchLayout,
					new StackLayout{
						VerticalOptions=LayoutOptions.FillAndExpand,
						HorizontalOptions=LayoutOptions.FillAndExpand,
						Padding = new Thickness(5, 0, 5, 0),
						Children ={
                            listView.emptyView, 
							listView
						}
					}
				}
			};

			// Uses the same server-sync path as pull-to-refresh; the last argument gives priority
			// 1 on iOS and Android and 0 on Windows Phone.
			ToolbarItems.Add(new ToolbarItem("Refresh", Device.OnPlatform<string>("Images/icon_sync.png", "icon_sync", "Images/icon_sync.png"), () => { this.UpdateData(); }, ToolbarItemOrder.Default, Device.OnPlatform(1, 1, 0)));
		}
		private MiracleStackLayout searchLayout;
		MiracleButton btn;
		MiracleEntry searchField;
		/// <summary>
		/// Also stores the entry and the hidden button in fields, because listView_ItemTapped and
		/// OnDestroy use them later.
		/// </summary>
		private MiracleStackLayout GetSearchLayout()
		{
			searchField = new MiracleEntry();
			searchField.Placeholder = "Search";
            searchField.Text = "";
            searchField.TextColor = Color.Black;
            searchField.PlaceholderTextColor = Color.Gray;
            // "none" is parsed case-insensitively, so this resolves to FontAttributes.None.
            searchField.Font = FontManager.FontByDevice(17, "Raleway").WithAttributes((FontAttributes)Enum.Parse(typeof(FontAttributes), "none", true));
			searchField.BackgroundColor = Color.White;
			searchField.HorizontalOptions = LayoutOptions.FillAndExpand;
			searchField.VerticalOptions = LayoutOptions.FillAndExpand;
			searchField.PropertyChanged += SearchField_PropertyChanged;

			// Zero-sized, so it takes up no space; listView_ItemTapped moves focus to it after
			// unfocusing the search field.
			btn = new MiracleButton();
			btn.WidthRequest = 0;
			btn.HeightRequest = 0;

			MiracleStackLayout sl = new MiracleStackLayout()
			{
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Horizontal,
				HeightRequest = 40,
				BackgroundColor = Color.Black,
				Padding = new Thickness(3,3,3,3)
			};
			sl.Children.Add(searchField);
			sl.Children.Add(btn);

			return sl;
		}
		/// <summary>
		/// Only Text changes trigger filtering; focus and other property changes on the entry are
		/// ignored.
		/// </summary>
		void SearchField_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == MiracleEntry.TextProperty.PropertyName)
			{
				var entry = sender as MiracleEntry;
				this.FilterListView(entry.Text);
			}
		}

		/// <summary>
		/// Rebuilds from category.Pages rather than from the current list, so clearing the filter
		/// restores every page. Unlike UpdateData, it also drops pages whose PageDO is missing from
		/// the metadata or inactive, and it uses the constructor that records the category.
		/// </summary>
		private void FilterListView(string filterCategory)
		{
			// Empties the list that is still bound, before the new list replaces it.
			children.Clear();
			List<CategoryPageItemView> filteredList = new List<CategoryPageItemView>();
			foreach (AppCategoryPageDO categorypageDO in category.Pages)
			{
				PageDO page = metaData.FindPage(categorypageDO.PageID);
        if (page == null || !page.IsActive || !categorypageDO.IsVisible || !PermissionManager.GetAllowedPermissionTypes(categorypageDO.Permissions, DataContext.GetInstance(false))[PermissionType.Visible])
					continue;

				// A case-insensitive substring match on the raw PageTitle, not the evaluated
				// upper-case title shown in the row; e.g. "inv" matches "Invoice Form", and an
				// empty filter matches every page.
				if (categorypageDO.PageTitle.ToLower().Contains(filterCategory.ToLower()))
				{
					filteredList.Add(new CategoryPageItemView(metaData, categorypageDO, category, darkTitleColor, lightTitleColor));
				}
			}
			children = new List<CategoryPageItemView>(filteredList.OrderBy(x => x.NeedsDownload).ThenBy(x => x.CategoryPageDO.PageOrder));
      // Setting ItemsSource to null first makes the list view rebind even though a list is
      // assigned again.
      listView.ItemsSource = null;
			listView.ItemsSource = children;

		}
    /// <summary>
    /// Disposes the item views and cells, unhooks the search handler, detaches and disposes the
    /// list view, and nulls the data fields; the page should not be rebuilt after this.
    /// </summary>
    public override void OnDestroy()
    {
      base.OnDestroy();
      if (this.children != null)
      {
        foreach (CategoryPageItemView item in this.children)
        {
          item.Dispose();
        }
        this.children.Clear();
        this.children = null;
      }
      if (this.cells != null)
      {
		foreach (MiracleCategoryItemsListViewCell cell in this.cells)
        {
          cell.Dispose();
        }
        this.cells.Clear();
        this.cells = null;
      }
      this.downloadIconSource = null;
      this.updateIconSource = null;
      this.rightArrowSource = null;
      if (this.searchField != null)
      {
        this.searchField.PropertyChanged -= this.SearchField_PropertyChanged;
        this.searchField = null;
      }
      // Removes the list view's parent, the padded inner StackLayout, from the outer layout before
      // the list view is disposed.
      if (this.Content != null && this.listView != null && this.Content is StackLayout)
      {
        (this.Content as StackLayout).Children.Remove(this.listView.Parent as View);
      }
      if (this.listView != null)
      {
        this.listView.Dispose();
        this.listView = null;
      }
			this.searchLayout = null;
			this.category = null;
			this.metaData = null;
    }
    /// <summary>
    /// With false, UpdateData reaches no await, so the rebuild runs synchronously before the search
    /// text is cleared. Clearing non-empty text then fires FilterListView with "". ItemTapped is
    /// hooked here and unhooked in OnDisappearing, so repeated appearances do not stack handlers.
    /// </summary>
    protected override void OnAppearing()
		{
			base.OnAppearing();
			this.UpdateData(false);
			this.searchField.Text = "";
			listView.ItemTapped += listView_ItemTapped;
		}

    /// <summary>
    /// When isPullRefresh is true and the server is reachable, it awaits new metadata from the
    /// OnCategoryPageUpdate subscriber. A null result keeps the current data. When unreachable, it
    /// shows a toast. In every case it then rebuilds the list from whatever metadata it holds. All
    /// exceptions are logged, because an async void method has no caller to receive them.
    /// </summary>
    async void UpdateData(bool isPullRefresh = true)
    {
      try
      {
        if (isPullRefresh)
        {
          bool isServerReachable = Reachability.IsServerReachable(null);
          if (isServerReachable)
          {
            if (this.OnCategoryPageUpdate != null)
            {
              AppController.GetInstance();
              AppMetaDataDO metaData = await this.OnCategoryPageUpdate(this.category.ID, lastUpdatedKey);
              if (metaData != null)
              {
                this.metaData = metaData;
                // Update category and children
                this.category = this.metaData.AppCategories.FirstOrDefault(x => x.ID == this.category.ID);
              }
            }
          }
          else
          {
            await UIUtils.ShowToastAsync("Network Error", "Please connect to the internet for syncing pages.", Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error);
          }
        }
        try
        {
          APIExtensions.RemoveAll<List<CategoryPageItemView>>(this.children);
          // Cells from the previous build are disposed before the new item views are created.
          foreach (MiracleCategoryItemsListViewCell cell in cells)
          {
            cell.Dispose();
          }
          cells.Clear();
          foreach (AppCategoryPageDO categorypageDO in this.category.Pages)
          {
            if (categorypageDO.IsVisible && PermissionManager.GetAllowedPermissionTypes(categorypageDO.Permissions, DataContext.GetInstance(false))[PermissionType.Visible])
              children.Add(this.MakeItemView(this.metaData, categorypageDO));
          }
          // The same ordering as the constructor: downloaded pages first, then by PageOrder.
          this.children = new List<CategoryPageItemView>(children.OrderBy(x => x.NeedsDownload).ThenBy(x => x.CategoryPageDO.PageOrder));
          this.listView.ItemsSource = null;
          this.listView.ItemsSource = this.children;
        }
        catch (Exception e)
        {
          log.warn("Error occured while updating data on Category Child Selector Page", e);
        }
        // IsRefreshing is set only when the pull gesture started this refresh, and the spinner
        // must be reset on the main thread.
        if (listView.IsRefreshing)
        {
          try{
		  // The try only covers queuing the delegate; an exception thrown inside it when it runs
		  // is not caught here.
		  Device.BeginInvokeOnMainThread(delegate{
            listView.IsRefreshing = false;
            // Scrolling forces page to refresh on iOS
            if (Device.RuntimePlatform == Device.iOS && children.Count > 0)
            {
              listView.ScrollTo(children[0], ScrollToPosition.Start, false);
            }
          });
          }
          catch (Exception e)
          {
            log.warn("Error occured while updating data on Category Child Selector Page", e);
          }
        }
      }
      catch (Exception e)
      {
        log.warn("Error occured while updating data on Category Child Selector Page", e);
      }
    }

		/// <summary>
		/// Receives the category ID and lastUpdatedKey and returns new metadata, or null to keep
		/// the current data; with several subscribers only the last result is used.
		/// </summary>
		public event Func<int, string, Task<AppMetaDataDO>> OnCategoryPageUpdate;
    private CategoryPageItemView MakeItemView(AppMetaDataDO metaData, AppCategoryPageDO categorypageDO)
    {
      // The four-argument constructor leaves CategoryDO null for items built here, unlike the
      // items FilterListView builds.
      CategoryPageItemView view = new CategoryPageItemView(metaData, categorypageDO, darkTitleColor, lightTitleColor);
      return view;
    }

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			if (listView != null)
			{
				// Mirrors the subscription in OnAppearing, so a hidden page does not react to
				// taps.
				listView.ItemTapped -= listView_ItemTapped;
			}
		}

		async void listView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
				// Moves focus from the search field to the hidden button before handling the tap.
				if (searchField != null && searchField.IsFocused){
					searchField.Unfocus();
					btn.Focus();
				}
				// The guard against re-entry: while ChildSelected is awaited, further taps do
				// nothing.
				if (this.tappedItem == null){
					try{
						var item = (CategoryPageItemView)e.Item;
						tappedItem = item;
						if (ChildSelected != null){
							await ChildSelected(this, new CategoryChildSelectionEventArgs
											   {
								Category = category,
								CategoryPage = item.CategoryPageDO
							});
						}
						// Recomputes the flags after the subscriber finishes, so the row reflects
						// any change made to the metadata it reads.
						item.Update();
					}
					finally{
						// Runs even if the handler throws, so taps are accepted again and the
						// row's selection highlight is cleared.
						tappedItem = null;
						((ListView)sender).SelectedItem = null;
					}
				}
		}

    /// <summary>
    /// A row model for one category page; each flag setter raises PropertyChanged only when the
    /// value actually changes, so bound cells redraw only on real changes.
    /// </summary>
    public class CategoryPageItemView : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
      private AppCategoryPageDO categoryPageDO;

      private AppMetaDataDO metaData;

      private AppCategoryDO categoryDO;

      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Chosen between in Update: the dark color for pages on the device, the light color for
      /// pages that need downloading.
      /// </summary>
      public Color darkTitleColor;

      public Color lightTitleColor;

      private Color titleColor;

      private bool needsDownload;

      private bool forceUpdate;

      private bool forcePageUpdate;

      private bool needsUpdate;

      public string PageTitle { get; set; }

      public bool IsVisible { get; set; }

      public Color TitleColor
      {
        get
        {
          return this.titleColor;
        }
        set
        {
          if (this.titleColor != value)
          {
            this.titleColor = value;
            if (this.PropertyChanged != null)
            {
              this.PropertyChanged( this, new PropertyChangedEventArgs( "TitleColor" ) );
            }
          }
        }
      }

      public bool NeedsDownload
      {
        get
        {
          return this.needsDownload;
        }
        set
        {
          if (this.needsDownload != value)
          {
            this.needsDownload = value;
            if (this.PropertyChanged != null)
            {
              this.PropertyChanged( this, new PropertyChangedEventArgs( "NeedsDownload" ) );
            }
          }
        }
      }

      public bool ForceUpdate
      {
        get
        {
          return this.forceUpdate;
        }
        set
        {
          if (this.forceUpdate != value)
          {
            this.forceUpdate = value;
            if (this.PropertyChanged != null)
            {
              this.PropertyChanged( this, new PropertyChangedEventArgs( "ForceUpdate" ) );
            }
          }
        }
      }

      public bool ForcePageUpdate
      {
        get
        {
          return this.forcePageUpdate;
        }
        set
        {
          if (this.forcePageUpdate != value)
          {
            this.forcePageUpdate = value;
            if (this.PropertyChanged != null)
            {
              this.PropertyChanged( this, new PropertyChangedEventArgs( "ForcePageUpdate" ) );
            }
          }
        }
      }

      public bool NeedsUpdate
      {
        get
        {
          return this.needsUpdate;
        }
        set
        {
          if (this.needsUpdate != value)
          {
            this.needsUpdate = value;
            if (this.PropertyChanged != null)
            {
              this.PropertyChanged( this, new PropertyChangedEventArgs( "NeedsUpdate" ) );
            }
          }
        }
      }

      public AppCategoryPageDO CategoryPageDO
      {
        get
        {
          return this.categoryPageDO;
        }
      }

      public AppCategoryDO CategoryDO
      {
        get
        {
          return this.categoryDO;
        }
      }

      /// <summary>
      /// The finalizer queues the reference clearing onto the main thread rather than doing it on
      /// the finalizer thread.
      /// </summary>
      ~CategoryPageItemView()
      {
        Device.BeginInvokeOnMainThread(delegate()
        {
          this.PropertyChanged = null;
          this.categoryPageDO = null;
          this.metaData = null;
          this.categoryDO = null;
        });
      }

      public PageDO Page { get; set; }

      public CategoryPageItemView(AppMetaDataDO metaData, AppCategoryPageDO categoryPageDO, Color darkTitleColor, Color lightTitleColor)
      {
        this.metaData = metaData;
        this.categoryPageDO = categoryPageDO;
        // The title is evaluated by the expression engine against the current data context and
        // then upper-cased, so the displayed text can differ from the raw PageTitle that search
        // matches.
        this.PageTitle = ExpressionEngine.Eval<string>(DataContext.GetInstance(false), categoryPageDO.PageTitle, null).ToUpper();
        this.IsVisible = categoryPageDO.IsVisible;
        this.darkTitleColor = darkTitleColor;
        this.lightTitleColor = lightTitleColor;
        this.Update();
      }

      public CategoryPageItemView(AppMetaDataDO metaData, AppCategoryPageDO categoryPageDO, AppCategoryDO categoryDO, Color darkTitleColor, Color lightTitleColor)
      {
        this.metaData = metaData;
        this.categoryPageDO = categoryPageDO;
        this.categoryDO = categoryDO;
        this.PageTitle = ExpressionEngine.Eval<string>(DataContext.GetInstance(false), categoryPageDO.PageTitle, null).ToUpper();
        this.IsVisible = categoryPageDO.IsVisible;
        this.darkTitleColor = darkTitleColor;
        this.lightTitleColor = lightTitleColor;
        this.Update();
      }
      /// <summary>
      /// This overload leaves both title colors at their default value, so TitleColor is set to
      /// that default.
      /// </summary>
      public CategoryPageItemView(AppMetaDataDO metaData, AppCategoryPageDO categoryPageDO, AppCategoryDO categoryDO)
      {
        this.metaData = metaData;
        this.categoryPageDO = categoryPageDO;
        this.categoryDO = categoryDO;
        this.PageTitle = ExpressionEngine.Eval<string>(DataContext.GetInstance(false), categoryPageDO.PageTitle, null).ToUpper();
        this.IsVisible = categoryPageDO.IsVisible;
        this.Update();
      }

		/// <summary>
		/// First looks for a top-level app page whose AppPageID matches. If none matches, it
		/// searches the children of each app page and stops at the first match. If neither lookup
		/// finds the page, the flags keep their previous values and only the title color is
		/// reassigned.
		/// </summary>
		public void Update()
		{
			AppPageDO appPageDO = this.metaData.AppPages.Find((AppPageDO t) => t.AppPageID == this.categoryPageDO.PageID);
			if (appPageDO != null)
			{
				// A top-level match is treated as already present, so NeedsDownload stays false on
				// this path.
				this.NeedsDownload = false;
				this.ForceUpdate = false;
				this.ForcePageUpdate = false;
        if (appPageDO is ContentPageDO)
        {
          ContentPageDO contentPageDO = appPageDO as ContentPageDO;
          // True when a local copy is older than FormUpgradeTimestamp; it then forces NeedsUpdate
          // even when Version equals ServerVersion.
          this.ForceUpdate = (contentPageDO.Page.LocallyAvailable && contentPageDO.Page.LastUpdated < LocalConfig.Current.FormUpgradeTimestamp);
          // NeedsDownload was just set to false, so this reduces to a version mismatch or
          // ForceUpdate.
          this.NeedsUpdate = (!this.NeedsDownload && (contentPageDO.Page.Version != contentPageDO.Page.ServerVersion || this.ForceUpdate));
          DateTime forcePageUpdateTimestamp = LocalConfig.Current.ForcePageUpdateTimestamp;
          this.ForcePageUpdate = (contentPageDO.Page.LastUpdated < forcePageUpdateTimestamp);
          this.Page = contentPageDO.Page;
        }
				else
				{
					// Non-content app pages never show as needing an update.
					this.NeedsUpdate = false;
				}
			}
			else
			{
				foreach (AppPageDO current2 in this.metaData.AppPages)
				{
					PageDO pageDO = current2.Children.Find((PageDO t) => t.PageID == this.categoryPageDO.PageID);
					if (pageDO != null)
					{
						this.ForceUpdate = (pageDO.LocallyAvailable && pageDO.LastUpdated < LocalConfig.Current.FormUpgradeTimestamp);
						// Set before NeedsUpdate because NeedsUpdate reads it; e.g.
						// LocallyAvailable false gives NeedsDownload true, ForceUpdate false and
						// NeedsUpdate false.
						this.NeedsDownload = !pageDO.LocallyAvailable;
						this.NeedsUpdate = (!this.NeedsDownload && (pageDO.Version != pageDO.ServerVersion || this.ForceUpdate));
						DateTime forcePageUpdateTimestamp = LocalConfig.Current.ForcePageUpdateTimestamp;
						// True when the page was last updated before the configured
						// ForcePageUpdateTimestamp, whether or not the versions differ.
						this.ForcePageUpdate = (pageDO.LastUpdated < forcePageUpdateTimestamp);
						this.Page = pageDO;
						break;
					}
				}
			}
			// Downloaded pages get the dark title color, pages that need downloading get the light
			// one.
			this.TitleColor = ((!this.NeedsDownload) ? this.darkTitleColor : this.lightTitleColor);
        }

        /// <summary>
        /// Clears the handlers and data references; Update must not be called afterwards because it
        /// reads metaData.
        /// </summary>
        public void Dispose()
        {
            PropertyChanged = null;
            categoryPageDO = null;
            metaData = null;
            categoryDO = null;
        }
    }
	}
}

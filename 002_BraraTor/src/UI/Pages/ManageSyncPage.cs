/*
 * Builds a screen with one row for form submissions and one row for each application entity in the
 * metadata. Each row shows the last sync time and how many submissions are pending, with buttons
 * to sync now or to view the pending items. The page does no syncing itself: it raises
 * OnSyncEntityNow, OnShowPendingSubmissions and GetPendingSubmissions for its owner to handle.
 * FillData rebuilds every SyncListItem from metaData.AppEntities and the pendingSubmissions
 * dictionary, and several triggers call it. OnAppearing subscribes to the controller's progress
 * event and to the entity collection, and OnDisappearing unsubscribes, so the two must stay
 * paired.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.Localization;
using BraraTor.Logging;
using BraraTor.UI.Controls;
using Xamarin.Forms;
using BraraTor.UI.Controls.Base;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Utils;
using BraraTor.BL;
using BraraTor.Data.Bindings.Converters;

namespace BraraTor.UI.Pages
{
    public class ManageSyncPage : MiracleContentPage
    {
        /// <summary>
        /// Static, so every instance of the page writes to the same "ManageSyncPage" logger.
        /// </summary>
        static Logger log = Logger.GetInstance("ManageSyncPage");

        /// <summary>
        /// The ItemsSource of the list view. FillData rebuilds it, and OnAppearing and
        /// OnDisappearing re-bind or unbind the items in it.
        /// </summary>
        ObservableCollection<SyncListItem> items = new ObservableCollection<SyncListItem>();

        AppMetaDataDO metaData;

        /// <summary>
        /// Pending submissions keyed by entity Name. The forms row uses the key "Miscellaneous".
        /// FillData inserts an empty collection for any key that is missing, so this dictionary,
        /// which the caller passed in, grows as entities are listed.
        /// </summary>
        Dictionary<string, ObservableCollection<PendingSubmissionDO>> pendingSubmissions;

        MiracleListView listView;

        /// <summary>
        /// Image sources are picked per platform in the constructor. OnDestroy sets them to null.
        /// </summary>
        ImageSource syncIconSource,
                    pendIconSource,
                    btnSyncSource,
                    btnPendingSource;

        /// <summary>
        /// The injected controller is used only for the OnProgressUpdate subscription. Last sync
        /// times are read from AppController.GetInstance() instead.
        /// </summary>
        AppController _appController;

        /// <summary>
        /// Raised after a progress update reaches 1f to reload the pending submissions. If nothing
        /// subscribes, the existing dictionary is kept.
        /// </summary>
        public event Func<Task<Dictionary<string, ObservableCollection<PendingSubmissionDO>>>> GetPendingSubmissions;

        /// <summary>
        /// Called when a row's sync command runs, with the entity and the views from the sync
        /// button's CommandParameter. The bool result matters only for the forms row, which
        /// rebuilds the list when it is true.
        /// </summary>
        public event Func<AppEntityDO, View[], Task<bool>> OnSyncEntityNow;

        /// <summary>
        /// Called to show an entity's pending submissions, either from the row's pending button or
        /// from a tap on the row.
        /// </summary>
        public event Func<AppEntityDO, ObservableCollection<PendingSubmissionDO>, Task> OnShowPendingSubmissions;

        /// <summary>
        /// The loggedInUser and uiTaskScheduler parameters are accepted but not stored.
        /// </summary>
        public ManageSyncPage(AppMetaDataDO metaData,
                              LoginUserDO loggedInUser,
                              Dictionary<string, ObservableCollection<PendingSubmissionDO>> pendingSubmissions,
                              TaskScheduler uiTaskScheduler,
                              AppController appController)
        {
            _appController = appController;

            this.metaData = metaData;
            this.pendingSubmissions = pendingSubmissions;

            var textColor = T.AccentColor;
            var textColorLight = T.LightTextColor;
            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order.
            // Android gets a bare resource name, and the other two get a path under Images.
            syncIconSource = Device.OnPlatform<string>("Images/icon_syncgrey.png", "icon_syncgrey", "Images/icon_syncgrey.png");
            pendIconSource = Device.OnPlatform<string>("Images/icon_pendgrey.png", "icon_pendgrey", "Images/icon_pendgrey.png");
            btnSyncSource = Device.OnPlatform<string>("Images/bg_btnSync.png", "bg_btnSync", "Images/bg_btnSync.png");
            btnPendingSource = Device.OnPlatform<string>("Images/icon_pending.png", "icon_pending", "Images/icon_pending.png");

            // Builds one cell template for all rows. Each cell binds to a SyncListItem through the
            // property names Syncable, SupportsPending, SyncTime, PendingCount, SyncNow,
            // ShowPendingSubmissions and EntityDO.DisplayName.
            listView = new MiracleListView {
                RowHeight = 90,
                BackgroundColor = T.DarkBackgroundColor,
                HasUnevenRows = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                EmptyMessage = "Empty",
                StyleId = "listViewId",
                AutomationId = "listViewId",
                IsScrollable = true,
                VerticalScrollBarVisibility = ScrollBarVisibility.Always,
                ItemTemplate = new DataTemplate(() => {
                    // The labels are created as locals before the layout so the sync button's
                    // CommandParameter can refer to the same instances that go into the cell.
                    var syncedLabel = new MiracleLabel {
                        TextColor = textColorLight,
                        FontTypeFace = T.DefaultBoldFontName,
                        VerticalOptions = LayoutOptions.End,
                        HorizontalOptions = LayoutOptions.Start,
                        Font = FontManager.FontByDevice(13, T.DefaultBoldFontName)
                    };
                    syncedLabel.SetBinding(VisualElement.IsVisibleProperty, "Syncable");
                    // SyncTime goes through TimePeriodValueConverter with "Synced: " as the
                    // parameter, so the converter formats the displayed text.
                    syncedLabel.SetBinding(Label.TextProperty, new Binding("SyncTime", converter: new TimePeriodValueConverter(), converterParameter: "Synced: "));

                    var pendingLabel = new MiracleLabel {
                        TextColor = textColorLight,
                        FontTypeFace = T.DefaultBoldFontName,
                        VerticalOptions = LayoutOptions.End,
                        HorizontalOptions = LayoutOptions.Start,
                        Font = FontManager.FontByDevice(13, T.DefaultBoldFontName)
                    };
                    pendingLabel.SetBinding(VisualElement.IsVisibleProperty, "SupportsPending");
                    // The localized pending_queue string is used as the format for PendingCount.
                    pendingLabel.SetBinding(Label.TextProperty, new Binding("PendingCount", stringFormat: Strings.pending_queue));

                    // Unbound and hidden at first. Its text comes from progress_syncing filled
                    // with "...", and only the views array handed to the sync command gives other
                    // code a way to show it.
                    var syncingLabel = new MiracleLabel {
                        Text = string.Format(Strings.progress_syncing, "..."),
                        TextColor = textColorLight,
                        FontTypeFace = T.DefaultBoldFontName,
                        VerticalOptions = LayoutOptions.End,
                        HorizontalOptions = LayoutOptions.Start,
                        IsVisible = false,
                        Font = FontManager.FontByDevice(13, T.DefaultBoldFontName)
                    };

                    // Shown only for rows whose Syncable is true. Its command is the item's
                    // SyncNow.
                    var syncButton = new MiracleButton {
                        BackgroundImageSource = btnSyncSource,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.End,
                        Font = Font.SystemFontOfSize(NamedSize.Small),
                        WidthRequest = 32,
                        HeightRequest = 32,
                        Margin = new Thickness(10, 0, 10, 0),
                        StyleId = "buttonSyncId",
                        AutomationId = "buttonSyncId",
                    };
                    syncButton.SetBinding(VisualElement.IsVisibleProperty, "Syncable");
                    syncButton.SetBinding(Button.CommandProperty, "SyncNow");
                    // The button and both sync-status labels go to the command in one array. These
                    // appear to be the views the row's sync callback passes on to OnSyncEntityNow.
                    syncButton.CommandParameter = new View[] { syncButton, syncingLabel, syncedLabel };

                    // Layout: an outer vertical stack holds a horizontal row and a separator. The
                    // row holds a text column (name, sync line, pending line), then the sync
                    // button, then the pending button.
                    var listItemCell = new MiracleStackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(0,0,0,0),
                        Spacing = 1,
                        Children =
                        {
                            new MiracleStackLayout {
                                // The 10-unit side padding on this row plus the 15-unit padding of
                                // the inner column indents the text from the cell edges.
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                Orientation = StackOrientation.Horizontal,
                                Padding = new Thickness(10,0,10,0),
                                Spacing = 10,
                                Children =
                                {
                                    new MiracleStackLayout {
                                        HorizontalOptions = LayoutOptions.StartAndExpand,
                                        VerticalOptions = LayoutOptions.Center,
                                        Orientation = StackOrientation.Vertical,
                                        Padding = new Thickness(15,5,15,5),
                                        Children =
                                        {
                                            new MiracleStackLayout {
                                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                                VerticalOptions = LayoutOptions.Center,
                                                Orientation = StackOrientation.Horizontal,
                                                Spacing = 10,
                                                Children =
                                                {
                                                    new MiracleLabel {
                                                        // Only the title is drawn in the accent color. The
                                                        // sync and pending lines use the light text color.
                                                        Font = FontManager.FontByDevice(16, T.DefaultBoldFontName),
                                                        FontTypeFace = T.DefaultBoldFontName,
                                                        TextColor = textColor,
                                                        VerticalOptions = LayoutOptions.Center,
                                                        HorizontalOptions = LayoutOptions.Start }.Bind(Label.TextProperty, "EntityDO.DisplayName")
                                                }
                                            },
                                            new MiracleStackLayout {
                                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                                VerticalOptions = LayoutOptions.Center,
                                                Orientation = StackOrientation.Horizontal,
                                                Spacing = 5,
                                                Children = {
                                                    new MiracleImage {
                                                        // The sync icon follows Syncable, so it hides
                                                        // together with the synced label and the sync
                                                        // button.
                                                        Source = syncIconSource,
                                                        Aspect = Aspect.AspectFill,
                                                        VerticalOptions = LayoutOptions.End,
                                                        HorizontalOptions = LayoutOptions.Start,
                                                        WidthRequest = 16,
                                                        HeightRequest = 16
                                                    }.Bind(VisualElement.IsVisibleProperty, "Syncable"),
                                                    syncedLabel,
                                                    syncingLabel
                                                }
                                            },
                                            new MiracleStackLayout {
                                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                                VerticalOptions = LayoutOptions.Center,
                                                Orientation = StackOrientation.Horizontal,
                                                Spacing = 5,
                                                Children = {
                                                    new MiracleImage {
                                                        // The pending icon, the pending label and the
                                                        // pending button all follow SupportsPending.
                                                        Source = pendIconSource,
                                                        Aspect = Aspect.AspectFill,
                                                        VerticalOptions = LayoutOptions.End,
                                                        HorizontalOptions = LayoutOptions.Start,
                                                        WidthRequest = 16,
                                                        HeightRequest = 16
                                                    }.Bind(VisualElement.IsVisibleProperty, "SupportsPending"),
                                                    pendingLabel
                                                }
                                            },
                                        },
                                    },
                                    syncButton,
                                    {
                                        new MiracleButton {
                                            // The pending button runs the item's
                                            // ShowPendingSubmissions command. Tapping the row does
                                            // the same through ItemTapped.
                                            BackgroundImageSource = btnPendingSource,
                                            VerticalOptions = LayoutOptions.CenterAndExpand,
                                            HorizontalOptions = LayoutOptions.End,
                                            Font = Font.SystemFontOfSize(NamedSize.Small),
                                            WidthRequest = 32,
                                            HeightRequest = 32,
                                            Margin = new Thickness(10, 0, 10, 0),
                                            StyleId = "buttonPendingId",
                                            AutomationId = "buttonPendingId"
                                        }.Bind(VisualElement.IsVisibleProperty, "SupportsPending")
                                        .Bind(Button.CommandProperty, "ShowPendingSubmissions")
                                    }
                                }
                            },
                            new MiracleSeparator {
                                Color = T.SeparatorColor,
                                VerticalOptions = LayoutOptions.EndAndExpand,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Thickness = 1,
                                SpacingBefore = 0,
                                SpacingAfter = 0,
                            },
                        }
                    };
                    // Each row is a new MiracleViewCell that wraps the built layout.
                    return new MiracleViewCell() { View = listItemCell };
                })
            };

            // The list view's emptyView is placed in the same vertical stack above the list.
            this.Content = new MiracleStackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 0),
                Children =
                {
                    listView.emptyView,
                    listView,
                },
            };

            // A tap opens pending submissions only for items with SupportsPending. Other taps, and
            // items that are not SyncListItem, do nothing except clear the selection.
            listView.ItemTapped += (sender, e) =>
            {
                // The as cast gives null for other item types, and the null check then skips them.
                var selectedListItem = (e.Item as SyncListItem);
                // Execute is given null, so the command relies on whatever the item captured
                // instead of a parameter.
                if(selectedListItem != null && selectedListItem.SupportsPending) selectedListItem.ShowPendingSubmissions.Execute(null);
                (sender as MiracleListView).SelectedItem = null;
            };
            this.Title = "Sync";
            // The cast to FileImageSource holds because every platform branch uses
            // ImageSource.FromFile.
            this.Icon = (FileImageSource) Device.OnPlatform<ImageSource>(
                                                                        ImageSource.FromFile("Images/logo.png"),
                                                                        ImageSource.FromFile("logo"),
                                                                        ImageSource.FromFile("Images/logo.png"));
            this.BackgroundColor = T.DarkBackgroundColor;
        }

        /// <summary>
        /// On first appearance, or after items has been emptied, the list is built. Otherwise the
        /// existing items are re-bound and refreshed, which undoes the UnBind calls made in
        /// OnDisappearing.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Any exception during setup is logged and not thrown again. A failure partway through
            // can leave the progress subscription not added.
            try
            {
                // Listen for local data changes
                metaData.AppEntities.CollectionChanged += AppEntitiesOnCollectionChanged;

                // Fill data if new collection set
                if (items != null)
                {
                    // An empty collection means the list has never been filled, so FillData builds
                    // it.
                    if (items.Count == 0)
                    {
                        FillData();
                    }
                    else
                    {
                        // Re-bind to view
                        foreach (var item in items.ToList())
                        {
                            // ToList takes a snapshot, so the loop is not running over the live
                            // collection while Bind and UpdateView execute.
                            item.Bind();
                            item.UpdateView();
                        }
                    }
                }

                // Listen for progress
                _appController.OnProgressUpdate += OnProgressUpdate;
            }
            catch (Exception ex)
            {
                // Logged at ERROR with the exception, and the page stays shown.
                log.log(Logger.LogLevel.ERROR, "Error while executing OnAppearing function", ex);
            }
        }

        /// <summary>
        /// Refreshes only when a progress report equals exactly 1f. Lower values do nothing. The
        /// pending dictionary is fetched again before the rebuild so the counts match the finished
        /// sync.
        /// </summary>
        private async void OnProgressUpdate(object sender, EventArgs e)
        {
            // The event args are cast to AppProgressUpdateEventArgs to read progress. The float is
            // compared for exact equality with 1f.
            if ((e as Models.AppProgressUpdateEventArgs).progress == 1f)
            {
                // Get pending submissions from controller again
                if (GetPendingSubmissions != null)
                {
                    // After this await the pending dictionary is replaced by the one the owner
                    // returns. Later FillData calls add missing keys to that new dictionary.
                    pendingSubmissions = await GetPendingSubmissions();
                }

                // Fill data on main thread
                Device.BeginInvokeOnMainThread(() => FillData());
            }
        }

        /// <summary>
        /// Any change to metaData.AppEntities, whether add, remove or reset, leads to a full
        /// rebuild instead of an incremental update.
        /// </summary>
        private void AppEntitiesOnCollectionChanged(object sender, 
                                                    global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // On change data
            FillData();
        }

        /// <summary>
        /// This reverses everything OnAppearing subscribed, so appearing again does not add
        /// duplicate handlers that would run FillData more than once per event.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Stop listening for progress updates
            _appController.OnProgressUpdate -= OnProgressUpdate;

            // Stop listening for local data changes
            metaData.AppEntities.CollectionChanged -= AppEntitiesOnCollectionChanged;

            // Unbind items
            foreach (var item in items)
            {
                // Items are unbound but kept in the collection, so OnAppearing can re-bind them
                // instead of rebuilding.
                item.UnBind();
            }
        }

        /// <summary>
        /// Releases the icons and the controller reference. OnAppearing uses _appController, so it
        /// is not expected to run after this.
        /// </summary>
        public override void OnDestroy()
        {
            // The base teardown runs before the fields are cleared.
            base.OnDestroy();
            Icon = null;
            syncIconSource = null;
            pendIconSource = null;
            btnSyncSource = null;
            btnPendingSource = null;
            _appController = null;
        }

        /// <summary>
        /// Rebuilds the whole list: the old items are unbound, a fixed "Forms" row is added first,
        /// then one row for each entity in metaData.AppEntities order. Every row is created with
        /// Syncable and SupportsPending set to true.
        /// </summary>
        private void FillData()
        {
            // Unbind existing items
            foreach (var item in items)
            {
                // Each old item is unbound before the collection is emptied.
                item.UnBind();
            }
            // Called after unbinding so the forms row and entity rows are added to an emptied
            // collection.
            items.RemoveAll();

            // Form submissions
            var formsEntity = new AppEntityDO
            {
                Name = "Miscellaneous",
                DisplayName = "Forms"
            };
            // The MinValue start is overwritten at once by GetLastSyncTime.
            var syncTime = DateTime.MinValue;
            // The forms row is a temporary AppEntityDO named "Miscellaneous". It is not taken from
            // metaData, and that name is the lookup key for both its last sync time and its
            // pending submissions.
            syncTime = AppController.GetInstance().GetLastSyncTime(formsEntity);
            // Reads the "Miscellaneous" collection, or stores a new empty one under that key, so
            // the dictionary always holds a forms entry after this line.
            var formsPendingSubmissions = pendingSubmissions.ContainsKey("Miscellaneous") ? 
                                  pendingSubmissions["Miscellaneous"] : 
                                  (pendingSubmissions["Miscellaneous"] = new ObservableCollection<PendingSubmissionDO>());
            // Any pending submission replaces the stored time with the largest SyncedOn. Example:
            // stored 9:00 with pending SyncedOn 8:30 and 10:15 shows 10:15. With only 8:30 pending
            // it shows 8:30, even though that is earlier than 9:00.
            if (formsPendingSubmissions.Count > 0) syncTime = formsPendingSubmissions.Max((r) => r.SyncedOn);
            // The two lambdas are how the row reaches the page's events. The first handles sync,
            // the second handles viewing pending submissions.
            var listItem = new SyncListItem(formsEntity,
                                            syncTime,
                                            formsPendingSubmissions,
                                            async (entityDO, item, views) =>
                                            {
                                                // On sync entity selected
                                                if (OnSyncEntityNow != null)
                                                {
                                                    // The entity and the views from the button's
                                                    // CommandParameter are forwarded, and the page waits
                                                    // for the owner to report success.
                                                    var didSyncSuccesfully = await OnSyncEntityNow(entityDO, views);
                                                    // Only a successful forms sync rebuilds the list
                                                    // straight away. Entity rows depend on the progress
                                                    // event or collection changes instead.
                                                    if (didSyncSuccesfully)
                                                    {
                                                        FillData();
                                                    }
                                                }
                                            },
                                            async (entityDO, itemPendingSubmissions) =>
                                            {
                                                // Show selected entity pending submissions
                                                if (OnShowPendingSubmissions != null)
                                                {
                                                    // Hands the owner this row's own pending collection,
                                                    // which is the same instance stored in the
                                                    // dictionary.
                                                    await OnShowPendingSubmissions(entityDO, itemPendingSubmissions);
                                                }
                                            })
            {
                // Setting these turns on the sync and pending parts of the cell through the
                // IsVisible bindings.
                Syncable = true,
                SupportsPending = true
            };
            // Bind and then UpdateView are called on each new item before it joins the collection.
            // OnAppearing's re-bind path uses the same order.
            listItem.Bind();
            listItem.UpdateView();
            items.Add(listItem);

            // Transaction submissions
            foreach (var _appEntity in metaData.AppEntities)
            {
                // This local shadows the field, which is why the dictionary is reached through
                // this. here. Missing entity names get an empty collection, just as the forms row
                // does.
                var pendingSubmissions = this.pendingSubmissions.ContainsKey(_appEntity.Name) ? 
                                        this.pendingSubmissions[_appEntity.Name] : 
                                        (this.pendingSubmissions[_appEntity.Name] = new ObservableCollection<PendingSubmissionDO>());
                // Entity rows show GetLastSyncTime as it is and, unlike the forms row, do not look
                // at pending SyncedOn values.
                syncTime = AppController.GetInstance().GetLastSyncTime(_appEntity);
                var listItem1 = new SyncListItem(_appEntity,
                                                syncTime,
                                                pendingSubmissions,
                                                async (entityDO, item, views) =>
                                                {
                                                    // On sync entity selected
                                                    if (OnSyncEntityNow != null)
                                                    {
                                                        // The result is ignored here, so a successful entity
                                                        // sync does not call FillData from this callback.
                                                        await OnSyncEntityNow(entityDO, views);
                                                    }
                                                },
                                                async (entityDO, itemPendingSubmissions) =>
                                                {
                                                    // Show selected entity pending submissions
                                                    if (OnShowPendingSubmissions != null)
                                                    {
                                                        // Passes this entity's pending collection from the
                                                        // dictionary to the owner.
                                                        await OnShowPendingSubmissions(entityDO, itemPendingSubmissions);
                                                    }
                                                })
                {
                    // Every entity is marked Syncable and SupportsPending, so each one gets both
                    // buttons and a tap handler that opens pending submissions.
                    Syncable = true,
                    SupportsPending = true
                };
                // Bound and refreshed before being added, just like the forms row.
                listItem1.Bind();
                listItem1.UpdateView();
                // Rows are added in the same order as metaData.AppEntities.
                items.Add(listItem1);
            }

            // Execute
            Device.BeginInvokeOnMainThread(() => { 
                // ItemsSource is set to null and then back to the same collection. A bindable
                // property raises no change for an equal value, so without the null step the list
                // view would not reload.
                listView.ItemsSource = null;
                // The assignment runs on the main thread because FillData can be called from
                // progress and collection events as well as from the UI.
                listView.ItemsSource = items;
            });
        }
    }
}

/*
 * Reads app settings and the signed-in user's values from SQLite into a shared collection and two
 * caller-supplied dictionaries keyed by setting key, and writes and reads trees of pages and
 * controls. On save, SaveAppPage writes an app page and then each PageDO it holds through
 * SavePage, which reaches SaveControl by way of the layouts. SaveControl picks a type-specific
 * writer, and the composite writers call SaveControl again for their children, so the recursion
 * follows the control tree. On load, LoadAppPages fills md with the login page and the other app
 * pages, and calls LoadPage for each PageDO. LoadAppPages reads md.Assets, which LoadAppAssets
 * fills, so assets are expected to be loaded first.
 */
using BraraTor.Data.DO;
using Newtonsoft.Json;
using SQLite.Net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace BraraTor.Data
{
    public partial class AppDatabase : LocalDatabase
    {
        /// <summary>
        /// The one instance shared by every LoadAppSettings call: it is cleared at the start of
        /// each call and returned at its end, so a caller holding an earlier result sees that
        /// collection emptied and refilled.
        /// </summary>
        private ObservableCollection<AppSettingDO> m_AppSettings = new ObservableCollection<AppSettingDO>();

        /// <summary>
        /// Runs on the thread pool and selects every AppSettingDO row for appID. For each row it
        /// loads the user's value through LoadAppSettingsData, which fills the two dictionaries as
        /// a side effect, and then adds the row to m_AppSettings.
        /// </summary>
        public Task<ObservableCollection<AppSettingDO>> LoadAppSettings(int appID, LoginUserDO loggedInUser, Bindings.DictionaryContext<AppSettingDataDO> appSettingsData, Bindings.DictionaryContext<object> settingsDataContext)
        {
            return Task.Run(() =>
            {
                // Clearing first keeps settings from an earlier call, for this app or another,
                // from piling up in the shared collection.
                m_AppSettings.Clear();

                //appSettings
                ObservableCollection<Data.DO.AppSettingDO> apps2 = new ObservableCollection<AppSettingDO>(database.Query<Data.DO.AppSettingDO>("SELECT * from AppSettingDO where appid=" + appID).ToList<Data.DO.AppSettingDO>());

                //appSettingsData
                Data.DO.AppSettingDataDO settingData;

                // LoadAppSettingsData is awaited with .Result inside this task, so settings are
                // processed one at a time in query order, and m_AppSettings keeps that order.
                foreach (Data.DO.AppSettingDO setting in apps2)
                {
                    //appSettingsData
                    settingData = LoadAppSettingsData(loggedInUser, setting, appSettingsData, settingsDataContext).Result;

                    m_AppSettings.Add(setting);
                }

                //App settings
                return m_AppSettings;
            });
        }

        /// <summary>
        /// With a null user it returns null and leaves both dictionaries untouched. Otherwise it
        /// takes the first stored row matching this setting's ID and the user's LoginID, falls back
        /// to a new object built from the setting's DefaultValue, and publishes the result under
        /// setting.Key.
        /// </summary>
        public Task<AppSettingDataDO> LoadAppSettingsData(LoginUserDO loggedInUser, AppSettingDO setting, Bindings.DictionaryContext<AppSettingDataDO> appSettingsData, Bindings.DictionaryContext<object> settingsDataContext)
        {
            return Task.Run(() =>
            {
                if (loggedInUser != null)
                {
                    Data.DO.AppSettingDataDO settingData = database.Table<Data.DO.AppSettingDataDO>().FirstOrDefault(p => p.SettingID == setting.ID && p.UserID == loggedInUser.LoginID);

                    // A stored row whose Value is null or empty counts as missing, so a blank
                    // saved value falls back to the default just like an absent row.
                    if (settingData == null || string.IsNullOrEmpty(settingData.Value))
                    {
                        settingData = new AppSettingDataDO(setting, loggedInUser, setting.DefaultValue);
                    }

                    //binding
                    if (!appSettingsData.Keys.Contains(setting.Key))
                    {
                        // Add-or-overwrite keeps one entry per key, so loading the same setting
                        // again replaces the earlier object rather than adding a second one.
                        appSettingsData.Add(setting.Key, settingData);
                    }
                    else
                    {
                        appSettingsData[setting.Key] = settingData;
                    }

                    // This second dictionary holds only the value string, not the row object, and
                    // is updated with the same add-or-overwrite rule.
                    if (!settingsDataContext.Keys.Contains(setting.Key))
                    {
                        settingsDataContext.Add(setting.Key, settingData.Value);
                    }
                    else
                    {
                        settingsDataContext[setting.Key] = settingData.Value;
                    }

                    return settingData;
                }

                // No user means there is no per-user row to look up, so the caller gets null.
                return null;
            });
        }

        /// <summary>
        /// Writes the app page row and then the PageDO objects it holds, chosen by runtime type.
        /// The checks are separate ifs, not else-ifs. Every PageDO reached here goes through
        /// SavePage, so its layouts, connectors and actions must be non-null.
        /// </summary>
        private void SaveAppPage(Data.DO.AppPageDO page)
        {
            database.InsertOrReplace(page);

            //Content page
            if (page is Data.DO.ContentPageDO)
            {
                SavePage((page as Data.DO.ContentPageDO).Page);
            }

            if (page is Data.DO.CarouselPageDO)
            {
                // CurrentPage may also appear in CarouselPages. In that case it is written twice,
                // and the second InsertOrReplace simply writes the same row again.
                SavePage((page as Data.DO.CarouselPageDO).CurrentPage);

                foreach (Data.DO.PageDO page2 in (page as Data.DO.CarouselPageDO).CarouselPages)
                {
                    SavePage(page2);
                }
            }

            if (page is Data.DO.MasterDetailPageDO)
            {
                SavePage((page as Data.DO.MasterDetailPageDO).DetailPage);
                SavePage((page as Data.DO.MasterDetailPageDO).MasterPage);
            }

            if (page is Data.DO.NavigationPageDO)
            {
                // LoadAppPages sets RootPage to Pages[0], so for a loaded page the root is
                // normally written once here and again in the loop below.
                SavePage((page as Data.DO.NavigationPageDO).RootPage);
                foreach (Data.DO.PageDO page2 in (page as Data.DO.NavigationPageDO).Pages)
                {
                    SavePage(page2);
                }
            }

            if (page is Data.DO.TabbedPageDO)
            {
                SavePage((page as Data.DO.TabbedPageDO).CurrentPage);

                foreach (Data.DO.PageDO page2 in (page as Data.DO.TabbedPageDO).TabPages)
                {
                    SavePage(page2);
                }
            }
        }

        /// <summary>
        /// Writes the page row, then its layouts (which recurse into controls), connectors, actions
        /// and permissions. Only Permissions is null-checked; PageLayouts, Connectors and Actions
        /// are iterated directly and so must be non-null.
        /// </summary>
        private void SavePage(Data.DO.PageDO page)
        {
            database.InsertOrReplace(page);
            foreach (Data.DO.PageLayoutDO layout in page.PageLayouts)
            {
                SavePageLayout(layout);
            }

            foreach (Data.DO.PageConnectorDO connector in page.Connectors)
            {
                database.InsertOrReplace(connector);
            }

            foreach (Data.DO.ActionDO action in page.Actions)
            {
                database.InsertOrReplace(action);
            }

            if (page.Permissions != null)
            {
                foreach (Data.DO.PermissionDO permission in page.Permissions)
                {
                    database.InsertOrReplace(permission);
                }
            }
        }

        /// <summary>
        /// Writes the list view row and then sends each child in Controls through SaveControl, so
        /// nested composite controls are saved in full.
        /// </summary>
        private void SaveListView(Data.DO.ListViewControlDO listView)
        {
            database.InsertOrReplace(listView);
            foreach (Data.DO.ControlDO control in listView.Controls)
            {
                SaveControl(control);
            }
        }

        /// <summary>
        /// When the layout's ID is negative, each child's ParentID is overwritten with it before
        /// saving. For example, layout ID -3 and a child ParentID of 10 give a saved ParentID of
        /// -3. A zero or positive layout ID leaves each child's ParentID as it came in.
        /// </summary>
        private void SavePageLayout(Data.DO.PageLayoutDO layout)
        {
            database.InsertOrReplace(layout);
            foreach (Data.DO.ControlDO control in layout.PageControls)
            {
                if (layout.ID < 0)
                {
                    control.ParentID = layout.ID;
                }
                SaveControl(control);
            }
        }

        /// <summary>
        /// Same rule as SavePageLayout, applied to the pager's Pages: a negative pager ID is copied
        /// into each child's ParentID, and other IDs leave ParentID unchanged.
        /// </summary>
        private void SavePagerView(Data.DO.PagerViewDO pager)
        {
            database.InsertOrReplace(pager);
            foreach (Data.DO.ControlDO control in pager.Pages)
            {
                if (pager.ID < 0)
                {
                    control.ParentID = pager.ID;
                }
                SaveControl(control);
            }
        }

        /// <summary>
        /// Writes the picker and then its six sub-controls. Each sub-control's ParentID is set to
        /// the picker's ID unconditionally, unlike the layout and pager rule, and all six must be
        /// non-null.
        /// </summary>
        private void SaveImagePicker(Data.DO.ImagePickerControlDO imagePickerControlDO)
        {
            database.InsertOrReplace(imagePickerControlDO);

            // The picker's ID is read after InsertOrReplace, so each child gets whatever ID the
            // picker holds once it has been written.
            imagePickerControlDO.CameraButtonControlDO.ParentID = imagePickerControlDO.ID;
            SaveControl(imagePickerControlDO.CameraButtonControlDO);

            imagePickerControlDO.GalleryButtonControlDO.ParentID = imagePickerControlDO.ID;
            SaveControl(imagePickerControlDO.GalleryButtonControlDO);

            imagePickerControlDO.ImageControlDO.ParentID = imagePickerControlDO.ID;
            SaveControl(imagePickerControlDO.ImageControlDO);

            imagePickerControlDO.TextboxControlDO.ParentID = imagePickerControlDO.ID;
            SaveControl(imagePickerControlDO.TextboxControlDO);

            imagePickerControlDO.RemoveButtonControlDO.ParentID = imagePickerControlDO.ID;
            SaveControl(imagePickerControlDO.RemoveButtonControlDO);

            imagePickerControlDO.AnnotateButtonControlDO.ParentID = imagePickerControlDO.ID;
            SaveControl(imagePickerControlDO.AnnotateButtonControlDO);
        }

        /// <summary>
        /// Same pattern as the image picker, with four sub-controls: camera button, gallery button,
        /// image and textbox, each re-parented to the scanner's ID.
        /// </summary>
        private void SaveBarcodeScanner(Data.DO.BarcodeScannerControlDO barcodeScannerControlDO)
        {
            database.InsertOrReplace(barcodeScannerControlDO);

            barcodeScannerControlDO.CameraButtonControlDO.ParentID = barcodeScannerControlDO.ID;
            SaveControl(barcodeScannerControlDO.CameraButtonControlDO);

            barcodeScannerControlDO.GalleryButtonControlDO.ParentID = barcodeScannerControlDO.ID;
            SaveControl(barcodeScannerControlDO.GalleryButtonControlDO);

            barcodeScannerControlDO.ImageControlDO.ParentID = barcodeScannerControlDO.ID;
            SaveControl(barcodeScannerControlDO.ImageControlDO);

            barcodeScannerControlDO.TextboxControlDO.ParentID = barcodeScannerControlDO.ID;
            SaveControl(barcodeScannerControlDO.TextboxControlDO);
        }

        /// <summary>
        /// Writes the locator and then its map button and latitude and longitude textboxes, each
        /// re-parented to the locator's ID before SaveControl.
        /// </summary>
        private void SaveGeoLocator(Data.DO.GeoLocatorControlDO geoLocatorControlDO)
        {
            database.InsertOrReplace(geoLocatorControlDO);

            geoLocatorControlDO.MapButtonControlDO.ParentID = geoLocatorControlDO.ID;
            SaveControl(geoLocatorControlDO.MapButtonControlDO);

            geoLocatorControlDO.LatitudeTextboxControlDO.ParentID = geoLocatorControlDO.ID;
            SaveControl(geoLocatorControlDO.LatitudeTextboxControlDO);

            geoLocatorControlDO.LongitudeTextboxControlDO.ParentID = geoLocatorControlDO.ID;
            SaveControl(geoLocatorControlDO.LongitudeTextboxControlDO);
        }

        /// <summary>
        /// Writes the uploader and then its browse button, image and textbox, each re-parented to
        /// the uploader's ID.
        /// </summary>
        private void SaveUploader(Data.DO.UploaderControlDO uploaderControlDO)
        {
            database.InsertOrReplace(uploaderControlDO);

            uploaderControlDO.BrowseButtonControlDO.ParentID = uploaderControlDO.ID;
            SaveControl(uploaderControlDO.BrowseButtonControlDO);

            uploaderControlDO.ImageControlDO.ParentID = uploaderControlDO.ID;
            SaveControl(uploaderControlDO.ImageControlDO);

            uploaderControlDO.TextboxControlDO.ParentID = uploaderControlDO.ID;
            SaveControl(uploaderControlDO.TextboxControlDO);
        }

        /// <summary>
        /// Besides re-parenting, this fixes ControlOrder to 0 for the add button, 1 for the remove
        /// button and 2 for the template, so the saved order ignores whatever order values came in.
        /// </summary>
        private void SaveRepeaterControl(Data.DO.RepeaterControlDO repeaterControlDO)
        {
            database.InsertOrReplace(repeaterControlDO);

            repeaterControlDO.AddButtonDO.ParentID = repeaterControlDO.ID;
            repeaterControlDO.AddButtonDO.ControlOrder = 0;
            SaveControl(repeaterControlDO.AddButtonDO);

            repeaterControlDO.RemoveButtonDO.ParentID = repeaterControlDO.ID;
            repeaterControlDO.RemoveButtonDO.ControlOrder = 1;
            SaveControl(repeaterControlDO.RemoveButtonDO);

            repeaterControlDO.TemplateControlDO.ParentID = repeaterControlDO.ID;
            repeaterControlDO.TemplateControlDO.ControlOrder = 2;
            SaveControl(repeaterControlDO.TemplateControlDO);
        }

        /// <summary>
        /// The type checks run in order and the first match wins. A control whose type derives from
        /// one earlier in the chain is written by that earlier writer, and any type not listed gets
        /// a plain row insert. After that, the child collections common to all controls are
        /// written, each skipped when null.
        /// </summary>
        private void SaveControl(Data.DO.ControlDO control)
        {
            //save the specific controls
            if (control is Data.DO.PageLayoutDO) SavePageLayout(control as Data.DO.PageLayoutDO);
            else if (control is Data.DO.PagerViewDO) SavePagerView(control as Data.DO.PagerViewDO);
            else if (control is Data.DO.ListViewControlDO) SaveListView(control as Data.DO.ListViewControlDO);
            else if (control is Data.DO.ImagePickerControlDO) SaveImagePicker(control as Data.DO.ImagePickerControlDO);
            else if (control is Data.DO.BarcodeScannerControlDO) SaveBarcodeScanner(control as Data.DO.BarcodeScannerControlDO);
            else if (control is Data.DO.GeoLocatorControlDO) SaveGeoLocator(control as Data.DO.GeoLocatorControlDO);
            else if (control is Data.DO.UploaderControlDO) SaveUploader(control as Data.DO.UploaderControlDO);
            else if (control is Data.DO.RepeaterControlDO) SaveRepeaterControl(control as Data.DO.RepeaterControlDO);
            else database.InsertOrReplace(control);

            //save the child collections
            if (control.Actions != null)
            {
                // Each action is written before its triggers, and a null Triggers list is skipped.
                foreach (Data.DO.ActionDO action in control.Actions)
                {
                    database.InsertOrReplace(action);
                    if (action.Triggers != null)
                    {
                        foreach (Data.DO.TriggerDO trigger in action.Triggers)
                        {
                            database.InsertOrReplace(trigger);
                        }
                    }
                }
            }
            // Bindings, validations, permissions and mappings are written as flat rows with no
            // further recursion.
            if (control.Bindings != null)
            {
                foreach (Data.DO.BindingDO binding in control.Bindings)
                {
                    database.InsertOrReplace(binding);
                }
            }
            if (control.Validations != null)
            {
                foreach (Data.DO.ValidationDO validation in control.Validations)
                {
                    database.InsertOrReplace(validation);
                }
            }
            if (control.Permissions != null)
            {
                foreach (Data.DO.PermissionDO permission in control.Permissions)
                {
                    database.InsertOrReplace(permission);
                }
            }
            if (control.Mappings != null)
            {
                foreach (Data.DO.MappingDO mapping in control.Mappings)
                {
                    database.InsertOrReplace(mapping);
                }
            }
        }

        /// <summary>
        /// Replaces md.Assets with a new collection of every asset whose AppID equals md.AppID.
        /// Variants are filled later by LoadAppPages.
        /// </summary>
        private void LoadAppAssets(AppMetaDataDO md)
        {
            md.Assets = new ObservableCollection<Data.DO.AssetDO>(database.Table<Data.DO.AssetDO>().Where(p => p.AppID == md.AppID).ToList());
        }

        /// <summary>
        /// Fills md.LoginPage and md.AppPages, and attaches variants to md.Assets. Pages are added
        /// to AppPages grouped by kind in this order: navigation, carousel, master-detail, content.
        /// </summary>
        private void LoadAppPages(AppMetaDataDO md)
        {
            //load Login pages
            int appID = md.App.AppID;
            // Only a ContentPageDO can serve as the login page, and only the first match is taken.
            md.LoginPage = database.Table<ContentPageDO>().Where(p => p.AppID == appID && p.IsLogin == true).FirstOrDefault();
            if (md.LoginPage != null)
            {
                // First() takes the PageDO with the lowest PageOrder and throws if the login app
                // page has no PageDO rows.
                md.LoginPage.Page = database.Table<PageDO>().Where(p => p.AppPageID == md.LoginPage.AppPageID).OrderBy(p => p.PageOrder).First();
                LoadPage(md.LoginPage.Page);
            }

            //Load assets variants
            foreach (Data.DO.AssetDO asset in md.Assets)
            {
                // This runs for every asset in md.Assets, so md.Assets must already be set, as
                // LoadAppAssets does.
                asset.Variants = new ObservableCollection<AssetVariantDO>(database.Table<AssetVariantDO>().Where(p => p.AssetID == asset.ID).ToList());
            }

            //load pages
            md.AppPages = new List<AppPageDO>();
            // Each query is limited to this app's non-login rows, so the login page found above is
            // not loaded a second time.
            List<NavigationPageDO> navigationPages = database.Table<NavigationPageDO>().Where(p => p.AppID == appID && p.IsLogin == false).ToList();
            List<ContentPageDO> contentPages = database.Table<ContentPageDO>().Where(p => p.AppID == appID && p.IsLogin == false).ToList();
            List<TabbedPageDO> tabbedPages = database.Table<TabbedPageDO>().Where(p => p.AppID == appID && p.IsLogin == false).ToList();
            List<CarouselPageDO> carouselPages = database.Table<CarouselPageDO>().Where(p => p.AppID == appID && p.IsLogin == false).ToList();
            List<MasterDetailPageDO> masterDetailPages = database.Table<MasterDetailPageDO>().Where(p => p.AppID == appID && p.IsLogin == false).ToList();

            foreach (NavigationPageDO np in navigationPages)
            {
                md.AppPages.Add(np);

                np.Pages = database.Table<PageDO>().Where(p => p.AppPageID == np.AppPageID).OrderBy(p => p.PageOrder).ToList();
                // Pages is sorted by PageOrder, so the root is the lowest-ordered page. Indexing
                // throws if a navigation page has no PageDO rows.
                np.RootPage = np.Pages[0];

                foreach (PageDO page in np.Pages)
                {
                    LoadPage(page);
                }
            }

            foreach (CarouselPageDO cp in carouselPages)
            {
                md.AppPages.Add(cp);
                cp.CarouselPages = database.Table<PageDO>().Where(p => p.AppPageID == cp.AppPageID).OrderBy(p => p.PageOrder).ToList();

                foreach (PageDO page in cp.CarouselPages)
                {
                    LoadPage(page);
                }
            }

            foreach (MasterDetailPageDO mp in masterDetailPages)
            {
                md.AppPages.Add(mp);
                // The master is the lowest PageOrder and the detail the highest. With orders 1 and
                // 2, master is 1 and detail is 2. With only one row, both are built from that row
                // by separate queries and loaded twice.
                mp.MasterPage = database.Table<PageDO>().Where(p => p.AppPageID == mp.AppPageID).OrderBy(p => p.PageOrder).First();
                mp.DetailPage = database.Table<PageDO>().Where(p => p.AppPageID == mp.AppPageID).OrderBy(p => p.PageOrder).Last();

                LoadPage(mp.MasterPage);
                LoadPage(mp.DetailPage);
            }

            foreach (ContentPageDO ctp in contentPages)
            {
                md.AppPages.Add(ctp);
                // Taking First() after sorting by PageOrder picks the lowest-ordered page, and it
                // throws when the content page has no PageDO rows.
                ctp.Page = database.Table<PageDO>().Where(p => p.AppPageID == ctp.AppPageID).OrderBy(p => p.PageOrder).ToList().First();

                LoadPage(ctp.Page);
            }
        }

        /// <summary>
        /// Loads actions sorted by ID and connectors sorted by PageConnectorID. Only top-level
        /// layouts are fetched, those whose ParentID equals the PageID, and only permissions whose
        /// ComponentType is "page".
        /// </summary>
        private void LoadPage(PageDO page)
        {
            //load page actions
            page.Actions = database.Table<ActionDO>().Where(p => p.PageID == page.PageID).OrderBy(p => p.ID).ToList();

            //load page connectors
            page.Connectors = database.Table<PageConnectorDO>().Where(p => p.PageID == page.PageID).OrderBy(p => p.PageConnectorID).ToList();

            //load page layouts
            page.PageLayouts = database.Table<PageLayoutDO>().Where(p => p.PageID == page.PageID && p.ParentID == page.PageID).ToList();

            //load page permissions
            page.Permissions = database.Table<PermissionDO>().Where(p => p.ComponentID == page.PageID && p.ComponentType == "page").ToList();

            //load data for controls
            foreach (Data.DO.PageLayoutDO pageLayout in page.PageLayouts)
            {
                // Each top-level layout goes to LoadControlData first and then to
                // LoadChildControlsData, in that order, for each layout in turn.
                LoadControlData(pageLayout);

                LoadChildControlsData(pageLayout);
            }
        }
    }
}

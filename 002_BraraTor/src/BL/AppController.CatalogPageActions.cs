/*
 * Handles page-level actions for AppController: logging in, opening the category and landing
 * pages, and swapping the app's detail page for drafts, sync, settings or notifications. Each
 * handler takes the same ActionArgs, TriggerDO and PageContext arguments. They share the
 * controller's metaData, log, db, dataContext and loggedInUser fields, plus the
 * MasterCatalogPage.Instance singleton and the app's DetailPage. The login handler replaces
 * loggedInUser, and the landing-page builder reads that user's Demo, IsMunicipalityUser and
 * IsCommunityUser flags to decide which page and tabs to build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Logging;
using Newtonsoft.Json.Linq;
using XLabs;
using System.Collections.ObjectModel;
using LogType = BraraTor.Logging.LogType;
using BraraTor.Data;
using System.ServiceModel.Channels;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using BraraTor.Data.DO.DataEntities;
using BraraTor.Data.ViewModels;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages;

namespace BraraTor.BL
{
    public partial class AppController
    {


        /// <summary>
        /// Works out the authentication mode, validates the context, then logs in through a
        /// LoginController. On success it stores the resulting user and runs the trigger's plugin
        /// actions.
        /// </summary>
        private async Task ShowLoginPageAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
        {
            var app = (App)(Application.Current);

            //Dirty code to ensure AppStart form doesn't ask for password - but rather logs in automatically. 
            Data.DO.AuthenticationMode authenticationMode = Data.DO.AuthenticationMode.UsernameandPassword;
            // The trigger's "authenticationMode" override wins. The current form's
            // "AuthenticationMode" override is read only when the trigger lacks that key. If
            // neither exists, authValue stays null and the default UsernameandPassword mode is
            // kept.
            if (!trigger.OverrideAttributes.TryGetValue("authenticationMode", out object authValue))
            {
                if (metaData.CurrentForm.OverrideAttributes.TryGetValue("AuthenticationMode", out Data.DO.AttributeOverrideDO value))
                {
                    authValue = value.DefaultValue.ToString();
                }
            }
            if (authValue != null)//checking if the authentication value is not null
            {
                string authMode = authValue.ToString();
                if (!String.IsNullOrWhiteSpace(authMode))
                {
                    // TrickedAuthMode maps to NoAuthMode. Any other non-blank value goes to
                    // Enum.Parse, which is case-sensitive here and throws an ArgumentException
                    // unless the string names an AuthenticationMode member.
                    if (authMode == AppConstants.TrickedAuthMode)
                    {
                        authenticationMode = Data.DO.AuthenticationMode.NoAuthMode;
                    }
                    else authenticationMode = (Data.DO.AuthenticationMode)Enum.Parse(typeof(Data.DO.AuthenticationMode), authMode);
                }
            }

            // Validation runs only after the mode is resolved but before any login attempt, so a
            // failed validation leaves loggedInUser untouched.
            if (!Validate(context, actionArgs))
            {
                return;
            }
            LoginController logCon = new LoginController(log, db, metaData, loggedInUser, dataContext, LocaleText.Default.GetString("InvalidUser"), null, null, null);
            // A missing key yields null. A present value that is not a string makes the cast
            // throw.
            string userName = context.Data.ContainsKey("userName") ? (string)context.Data["userName"] : null;
            string password = context.Data.ContainsKey("password") ? (string)context.Data["password"] : null;
            // In these three modes the typed credentials are ignored, and Login always receives
            // the same fixed placeholder pair.
            if (authenticationMode == Data.DO.AuthenticationMode.NoAuthMode || authenticationMode == Data.DO.AuthenticationMode.GpsAuthentication 
                || authenticationMode == Data.DO.AuthenticationMode.USB_Authentication)
            {
                userName = "Username";
                password = "Password";
            }
            // A failed login returns quietly, and loggedInUser keeps whatever value it had before.
            if (!(await logCon.Login(userName, password)))
              return;
            loggedInUser = logCon.LoggedInUser;
            // app.initialized is reset to false only when the login succeeded but the trigger's
            // plugin actions then reported failure.
            if (!await ExecutePluginActionList(trigger, OnAppLevelProgressUpdate, context))
            {
                app.initialized = false;
                return;
            }
        }

        /// <summary>
        /// Hands context.Data to the receiving page, then polls until the master page's
        /// CurrentContent is the same object as the app's detail page and the drawer reports
        /// closed.
        /// </summary>
        private async Task ShowCategoryPageAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
        {
            var app = (App)(Application.Current);
            if (!Validate(context, actionArgs))
            {
                return;
            }
            // The page set directly on actionArgs takes precedence over the one nested in
            // actionArgs.args. If neither is set, no page receives the data.
            if (actionArgs.receivedPage != null)
            {
                actionArgs.receivedPage.ReceiveData(context.Data);
            }
            else if (actionArgs.args.receivedPage != null)
            {
                actionArgs.args.receivedPage.ReceiveData(context.Data);
            }
            int callCount = 0;
            // The loop is capped at 500 passes of 10 ms each, so it gives up after roughly five
            // seconds plus scheduling time. Each pass opens the drawer if it is closed and
            // reassigns CurrentContent. Because this loop only ever sets IsPresented to true, an
            // exit before the cap depends on the drawer being closed elsewhere while it waits.
            while (((!(object.Equals(MasterCatalogPage.Instance.CurrentContent, app.DetailPage.Detail))) || app.DetailPage.IsPresented) && (callCount < 500))
            {
                if (!app.DetailPage.IsPresented)
                {
                    app.DetailPage.IsPresented = true;
                }
                MasterCatalogPage.Instance.CurrentContent = app.DetailPage.Detail;
                callCount++;
                await Task.Delay(10);
            }
        }

        /// <summary>
        /// Does nothing unless actionArgs.extractLoginParams is set. Otherwise it picks a landing
        /// page for the current user and installs it as both the detail page and the master page's
        /// current content.
        /// </summary>
        private async Task ExtractUserParamsIfRequired(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
        {
            var app = (App)(Application.Current);
            if (actionArgs.extractLoginParams)
            {
                AttributeOverrideDO noDemoLoginAttr = null;
                Page landingPage = null;
                // Short-circuit order matters. A null attribute map or a demo user selects the
                // named landing page immediately. Otherwise NoDemoLogin must exist, be an
                // AttributeOverrideDO and have a DefaultValue that is a boolean true, since a
                // non-bool DefaultValue makes the cast throw.
                if (trigger.OverrideAttributes == null || loggedInUser.Demo || ((trigger.OverrideAttributes.ContainsKey(AppConstants.NoDemoLogin) && (noDemoLoginAttr = trigger.OverrideAttributes[AppConstants.NoDemoLogin] as AttributeOverrideDO) != null && (bool)noDemoLoginAttr.DefaultValue)))
                {
                    MasterCatalogPage.Instance.IsPresented = false;
                    object landingPageString;
                    // Without a "landingPageName" entry, the user sees an alert that uses the same
                    // localized text as both title and message. The method then returns before the
                    // menu is initialized, so the detail page is left as it was.
                    if (!trigger.OverrideAttributes.TryGetValue("landingPageName", out landingPageString))
                    {
                        await app.DisplayAlert(LocaleText.Default.GetString("NoLandingPageDefined"), LocaleText.Default.GetString("NoLandingPageDefined"), LocaleText.Default.GetString("OK"));
                        return;
                    }

                    // The entry may be an AttributeOverrideDO, whose DefaultValue is compared as a
                    // string, or a plain string handled in the else branch. Both branches match
                    // the same page names, but only this branch also accepts "Settings".
                    if ((landingPageString as AttributeOverrideDO) != null)
                    {
                        if (((AttributeOverrideDO)landingPageString).DefaultValue.ToString() == "Contact")
                            landingPage = new ContactSync(this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                        else if (((AttributeOverrideDO)landingPageString).DefaultValue.ToString() == "Settings")
                            landingPage = new SettingsPage();
                        else if (((AttributeOverrideDO)landingPageString).DefaultValue.ToString() == "Notifications")
                        {
                            // Notifications always gets the AllNotifications tab. A demo user also
                            // gets "All Notifications", and a demo user who is also a municipality
                            // user gets "Municipality Events" as well, for three AddToTabs calls
                            // in total.
                            var landingHomePage = new LandingHomePage(AppConstants.AllNotifications, this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            landingHomePage.AddToTabs(AppConstants.AllNotifications);
                            if (this.loggedInUser.Demo)
                            {
                                landingHomePage.AddToTabs("All Notifications");
                                
                                if (this.loggedInUser.IsMunicipalityUser)
                                {
                                    landingHomePage.AddToTabs("Municipality Events");
                                }
                            }

                            landingPage = landingHomePage;
                        }
                        else if (((AttributeOverrideDO)landingPageString).DefaultValue.ToString() == "Search")
                        {
                            // Search builds a page titled "Community" with the AllNotifications
                            // tab. Only demo users get the three additional tabs.
                            var landingHomePage = new LandingHomePage("Community", this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            landingHomePage.AddToTabs(AppConstants.AllNotifications);
                            if (this.loggedInUser.Demo)
                            {
                                landingHomePage.AddToTabs("Ny samfund");
                                landingHomePage.AddToTabs("Seneste nyt");
                                landingHomePage.AddToTabs("Inspiration");
                            }

                            landingPage = landingHomePage;
                        }
                        else if (((AttributeOverrideDO)landingPageString).DefaultValue.ToString() == "Community")
                        {
                            var landingHomePage = new LandingHomePage("Community", this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            // The community tabs are added only for community users. Anyone else
                            // gets a Community page with no tabs added here.
                            if (this.loggedInUser.IsCommunityUser)
                            {
                                landingHomePage.AddToTabs("Ny samfund");
                                landingHomePage.AddToTabs("Seneste nyt");
                                landingHomePage.AddToTabs("Inspiration");
                            }
                            landingPage = landingHomePage;
                        }
                        else if (((AttributeOverrideDO)landingPageString).DefaultValue.ToString() == "MyCommunity")
                        {
                            var landingHomePage = new LandingHomePage("My Community", this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            if (this.loggedInUser.IsCommunityUser)
                            {
                                landingHomePage.AddToTabs("My Community");
                                landingHomePage.AddToTabs("Followed Content");
                                landingHomePage.AddToTabs("Followed Users");
                            }
                            landingPage = landingHomePage;
                        }
                        else if (((AttributeOverrideDO)landingPageString).DefaultValue.ToString() == AppConstants.LandingPageSurvey)
                        {
                            // The survey landing page adds its two tabs regardless of any user
                            // flag.
                            var landingHomePage = new LandingHomePage(AppConstants.referatAndSurvey, this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            landingHomePage.AddToTabs(AppConstants.Survey);
                            landingHomePage.AddToTabs(AppConstants.referatAndSurvey);
                            landingPage = landingHomePage;
                        }
                    }
                    else
                    {
                        // Reaching this branch means the entry is not an AttributeOverrideDO, so
                        // any value that is not a string makes this cast throw.
                        if (((string)landingPageString) == "Contact")
                            landingPage = new ContactSync(this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                        else if (((string)landingPageString) == "Notifications")
                        {
                            var landingHomePage = new LandingHomePage(AppConstants.AllNotifications, this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            landingHomePage.AddToTabs(AppConstants.AllNotifications);
                            if (this.loggedInUser.Demo)
                            {
                                landingHomePage.AddToTabs("All Notifications");
                                
                                if (this.loggedInUser.IsMunicipalityUser)
                                {
                                    landingHomePage.AddToTabs("Municipality Events");
                                }
                            }

                            landingPage = landingHomePage;
                        }

                        else if (((string)landingPageString) == "Search")
                        {
                            var landingHomePage = new LandingHomePage("Community", this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            landingHomePage.AddToTabs(AppConstants.AllNotifications);
                            if (this.loggedInUser.Demo)
                            {
                                landingHomePage.AddToTabs("Ny samfund");
                                landingHomePage.AddToTabs("Seneste nyt");
                                landingHomePage.AddToTabs("Inspiration");
                            }

                            landingPage = landingHomePage;
                        }
                        else if (((string)landingPageString) == "Community")
                        {
                            var landingHomePage = new LandingHomePage("Community", this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            if (this.loggedInUser.IsCommunityUser)
                            {
                                landingHomePage.AddToTabs("Ny samfund");
                                landingHomePage.AddToTabs("Seneste nyt");
                                landingHomePage.AddToTabs("Inspiration");
                            }

                            landingPage = landingHomePage;
                            
                        }
                        else if (((string)landingPageString) == "MyCommunity")
                        {
                            var landingHomePage = new LandingHomePage("MyCommunity", this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            if (this.loggedInUser.IsCommunityUser)
                            {
                                landingHomePage.AddToTabs("My Community");
                                landingHomePage.AddToTabs("Followed Content");
                                landingHomePage.AddToTabs("Followed Users");
                            }

                            landingPage = landingHomePage;
                        }
                        else if ((string)landingPageString == AppConstants.LandingPageSurvey)
                        {
                            var landingHomePage = new LandingHomePage(AppConstants.referatAndSurvey, this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            landingHomePage.AddToTabs(AppConstants.Survey);
                            landingHomePage.AddToTabs(AppConstants.referatAndSurvey);
                            landingPage = landingHomePage;
                        }
                    }
                }
                else
                {
                    // Users who fail the condition above, meaning non-demo users without a true
                    // NoDemoLogin, land on the data-browser drawer page instead, and the sidebar
                    // text is set to match.
                    landingPage = new DrawerCatalogPage(this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                    MasterCatalogPage.Instance.SideBarText = LocaleText.Default.GetString("DataBrowser");
                }

                // dataContext.Navigation is pointed at the landing page's navigation so that later
                // navigation goes through this page. The menu is then built for the current user.
                landingPage.DisableRedirection = true;
                this.dataContext.Navigation = landingPage.Navigation;
                MasterCatalogPage.Instance.IntializeMenu(metaData, loggedInUser, db, log);
                // The chained assignment makes the detail page and CurrentContent the same object,
                // which is the equality ShowCategoryPageAction waits for.
                app.DetailPage.Detail = MasterCatalogPage.Instance.CurrentContent = landingPage;
                MasterCatalogPage.Instance.IsPresented = true;
                NavigationPage.SetHasNavigationBar(app.DetailPage.Detail, false);
               

            }
        }

        /// <summary>
        /// Closes the drawer and pushes two separate DraftsPage instances under a localized title.
        /// The helper's resulting Page then becomes both the detail page and CurrentContent, with
        /// the navigation bar shown. Nothing is awaited, so the whole method runs synchronously.
        /// </summary>
        private async Task ShowDraftsAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
        {
            MasterCatalogPage.Instance.IsPresented = false;
            var app = (App)Application.Current;
            StatusViewHelper.Current.PushPage(LocaleText.Default.GetString("Drafts"), new DraftsPage(), new DraftsPage());
            app.DetailPage.Detail = MasterCatalogPage.Instance.CurrentContent = StatusViewHelper.Current.Page;
            NavigationPage.SetHasNavigationBar(app.DetailPage.Detail, true);
        }

        /// <summary>
        /// Follows the same pattern as the drafts action, using SyncStatusPage instances and the
        /// localized "Sync" title.
        /// </summary>
        private async Task ShowSyncAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
        {
            {
                MasterCatalogPage.Instance.IsPresented = false;
                var app = (App)Application.Current;
                StatusViewHelper.Current.PushPage(LocaleText.Default.GetString("Sync"), new SyncStatusPage(), new SyncStatusPage());
                app.DetailPage.Detail = MasterCatalogPage.Instance.CurrentContent = StatusViewHelper.Current.Page;
                NavigationPage.SetHasNavigationBar(app.DetailPage.Detail, true);
            }
        }

        /// <summary>
        /// Unlike the drafts and sync actions, this one does not update CurrentContent, so the
        /// master page keeps pointing at the previous content while the detail page shows a new
        /// SettingsPage with its navigation bar.
        /// </summary>
        private async Task ShowSettingsAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
        {
            MasterCatalogPage.Instance.IsPresented = false;
            var app = (App)Application.Current;
            app.DetailPage.Detail = new SettingsPage();
            NavigationPage.SetHasNavigationBar(app.DetailPage.Detail, true);
        }

        /// <summary>
        /// Also leaves CurrentContent unchanged. It shows a new NotificationsPage with the
        /// navigation bar hidden.
        /// </summary>
        private async Task ShowNotificationsAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
        {
            MasterCatalogPage.Instance.IsPresented = false;
            var app = (App)Application.Current;
            app.DetailPage.Detail = new NotificationsPage();
            NavigationPage.SetHasNavigationBar(app.DetailPage.Detail, false);
        }
    }
}

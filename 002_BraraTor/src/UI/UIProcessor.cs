/*
 * Turns app page data objects into Xamarin.Forms pages. ProcessPage branches on the page kind
 * (content, navigation, tabbed, carousel, master-detail, or none). For each inner page it decides
 * whether to refresh from the server, using timestamps from LocalConfig, the version numbers and,
 * when neither forces it, a confirm dialog. BuildDynamicContentPage then fetches the full page
 * through the LoadPage event when needed and builds a MiracleDynamicContentPage with a fresh
 * PageContext. It subscribes to that page's events, which are passed on through this class's own
 * events. A loading dialog is shown while pages are fetched and built, and stays up until the
 * page's RenderComplete handler hides it.
 */
using BraraTor.BL;
using BraraTor.Config;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Diagnostics;
using BraraTor.Logging;
using BraraTor.UI.Pages;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Pages.Dynamic;
using BraraTor.UI.Pages.Models;
using BraraTor.UI.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using XLabs.Ioc;
using BraraTor.Error;
using Miracle.Expressions;

namespace BraraTor.UI
{
	public class UIProcessor
	{
		private TaskScheduler uiTaskScheduler = null;

		private Logger log = Logger.GetInstance(typeof(UIProcessor).ToString());

		/// <summary>
		/// Resolved from the XLabs container when the constructor runs.
		/// </summary>
		private IMemoryInfo memoryInfo = null;

		/// <summary>
		/// Keyed by PageID; weak references let cached pages still be garbage collected. Only
		/// GetMiracleDynamicContentPage reads or writes it.
		/// </summary>
		private Dictionary<int, WeakReference<MiracleDynamicContentPage>> dynamicContentPageCache = new Dictionary<int, WeakReference<MiracleDynamicContentPage>>();

		public event UIActionDelegte OnUIAction;
		public event EventHandler<PageEventArgs> SaveDraftButton;
		/// <summary>
		/// Subscriber fetches the full page: receives the page, a callback that shows a loader, and
		/// the update flag. With several subscribers only the last result is returned.
		/// </summary>
		public event Func<PageDO, Action, bool, Task<PageDO>> LoadPage;
		public event EventHandler<PageEventArgs> PageClosed;
		public event EventHandler<PageEventArgs> PageDestroyed;

		public UIProcessor(TaskScheduler uiTaskScheduler)
		{
			this.uiTaskScheduler = uiTaskScheduler;
			// The IoC container must already have an IMemoryInfo registered when this constructor
			// runs.
			memoryInfo = Resolver.Resolve<IMemoryInfo>();
		}

		public async Task<Page> ProcessPage(AppMetaDataDO metaData, AppPageDO appPage, INavigation navigation, PendingSubmissionDO submissionDO = null, bool modal = true)
		{
			// A subPageID of -1 means no specific sub-page: the root, first, or only page is used.
			return await ProcessPage(metaData, appPage, -1, null, navigation, submissionDO, modal);
		}

		public async Task<Page> ProcessPage(AppMetaDataDO metaData, AppPageDO appPage, int subPageID, PageContext lastPageContext, INavigation navigation, PendingSubmissionDO submissionDO = null, bool modal = true)
		{
			if (appPage is ContentPageDO)
			{
				ContentPageDO page = (ContentPageDO)appPage;
				// A positive subPageID that does not match this page yields null. A negative one
				// falls through and builds the page.
				if (subPageID > 0 && page.Page.PageID != subPageID)
				{
					return null;
				}
				else if(subPageID == 0)
				{
					return null;
				}

				// Refresh is decided in three steps. The page must be stored locally. Its version
				// must differ from the server's, or it must be older than the form-upgrade
				// timestamp. Then either timestamp rule forces the refresh, or the user is asked.
				// Example: local, Version 3, ServerVersion 4, updated after both timestamps →
				// dialog shown; OK gives update = true.
				bool forceUpdate = page.Page.LastUpdated < LocalConfig.Current.ForcePageUpdateTimestamp;
				bool formUpgrade = page.Page.LocallyAvailable && page.Page.LastUpdated < LocalConfig.Current.FormUpgradeTimestamp;
				bool update = page.Page.LocallyAvailable
					&& (page.Page.Version != page.Page.ServerVersion || formUpgrade)
					&& (formUpgrade || forceUpdate || await Resolver.Resolve<IDialogs>().Confirm("Update", "Newer version of this form is available. Would you like to download?", "OK", "Cancel"));

				MiracleDynamicContentPage miracleDynamicContentPage = await BuildDynamicContentPage(metaData, appPage.AppID, page.Page, lastPageContext, submissionDO, modal, update);
				// Device.OnPlatform takes iOS, Android and WinPhone values, so only iOS gets a
				// 20-unit top inset.
				miracleDynamicContentPage.Padding = new Thickness(0, Device.OnPlatform<int>(20, 0, 0), 0, 0);
				return miracleDynamicContentPage;
			}
			else if (appPage is NavigationPageDO)
			{
				NavigationPageDO page = (NavigationPageDO)appPage;
				Page finalPage = null;

				MiracleContentPage pageContentPage = null;
				PageDO pageDO = null;

				// Positive IDs must match one of Pages; any negative ID uses RootPage.
				if (subPageID > 0)
				{
					pageDO = page.Pages.Find(x => x.PageID == subPageID);
					if (pageDO == null)
					{
						return null;
					}
				}else if(subPageID == 0)
				{
					return null;
				}
				else
				{
					pageDO = page.RootPage;
				}

				if (pageDO == null)
				{
					throw new Exception("Navigation page must have at least one page i.e. a root page");
				}

				bool forceUpdate = pageDO.LastUpdated < LocalConfig.Current.ForcePageUpdateTimestamp;
				bool formUpgrade = pageDO.LocallyAvailable && pageDO.LastUpdated < LocalConfig.Current.FormUpgradeTimestamp;
				bool update = pageDO.LocallyAvailable
					&& (pageDO.Version != pageDO.ServerVersion || formUpgrade)
					&& (formUpgrade || forceUpdate || await Resolver.Resolve<IDialogs>().Confirm("Update", "Newer version of this form is available. Would you like to download?", "OK", "Cancel"));

				pageContentPage = await BuildDynamicContentPage(metaData, appPage.AppID, pageDO, lastPageContext, submissionDO, modal, update);

				// Without an existing navigation stack the page is wrapped in a new navigation
				// page with the app's bar colours. Otherwise the bare content page is returned,
				// with bar settings applied, for pushing onto the caller's stack.
				if (navigation == null)
				{
					finalPage = new MiracleNavigationPage(pageContentPage, metaData.NavBarBackgroundColor, metaData.NavBarForegroundColor);
				}
				else if (pageContentPage != null)
				{
					NavigationPage.SetHasNavigationBar(pageContentPage, page.HasNavigationBar);
					NavigationPage.SetBackButtonTitle(pageContentPage, page.BackButtonTitle);
					NavigationPage.SetTitleIcon(pageContentPage, null);
					finalPage = pageContentPage;
				}

				// Stays null when navigation is given but no content page was built.
				return finalPage;
			}
			else if (appPage is TabbedPageDO)
			{
				TabbedPageDO tabbedPageDO = (TabbedPageDO)appPage;
				PageDO page = null;

				if (subPageID > 0)
				{
					page = tabbedPageDO.TabPages.Find(x => x.PageID == subPageID);
					if (page == null)
					{
						return null;
					}
				}
				else if(subPageID == 0)
				{
					return null;
				}
				else
				{
					// Picks the tab to select; all tabs are still built below.
					page = tabbedPageDO.TabPages.FirstOrDefault();
				}

				MiracleTabbedPage miracleTabbedPage = new MiracleTabbedPage();
				miracleTabbedPage.Padding = new Thickness(0, Device.OnPlatform<int>(20, 0, 0), 0, 0);

				if (tabbedPageDO.TabPages == null || tabbedPageDO.TabPages.Count <= 0)
				{
					throw new Exception("Tabbed page must have at least one tab");
				}

				var lastUpdatedThreshold = LocalConfig.Current.ForcePageUpdateTimestamp;
				// Shared across tabs: once the user accepts one update prompt, later tabs refresh
				// without asking. A Cancel leaves it false, so the next outdated tab asks again.
				var force = false;

				foreach (var pageDo in tabbedPageDO.TabPages)
				{
					var d = pageDo.LastUpdated < lastUpdatedThreshold;
					var formUpgrade = pageDo.LocallyAvailable && pageDo.LastUpdated < LocalConfig.Current.FormUpgradeTimestamp;
					var update = pageDo.LocallyAvailable
						&& (pageDo.Version != pageDo.ServerVersion || formUpgrade)
						&& (formUpgrade || d || force || (force = await Resolver.Resolve<IDialogs>().Confirm("Update", "Newer version of this form is available. Would you like to download?", "OK", "Cancel")));

					var miracleContentPage = await BuildDynamicContentPage(metaData, appPage.AppID, pageDo, lastPageContext, submissionDO, modal, update);

					miracleTabbedPage.Children.Add(miracleContentPage);
					// Reference comparison against the chosen PageDO selects the matching built
					// tab.
					if (page == pageDo)
					{
						miracleTabbedPage.CurrentPage = miracleContentPage;
					}
				}

				return miracleTabbedPage;
			}
			else if (appPage is CarouselPageDO)
			{
				CarouselPageDO carouselPageDO = (CarouselPageDO)appPage;
				PageDO page = null;

				if (subPageID > 0)
				{
					page = carouselPageDO.CarouselPages.Find(x => x.PageID == subPageID);
					if (page == null)
					{
						return null;
					}
				}
				else if(subPageID == 0)
				{
					return null;
				}
				else
				{
					// Same selection and update rules as the tabbed case, applied to carousel
					// pages.
					page = carouselPageDO.CarouselPages.FirstOrDefault();
				}

				MiracleCarouselPage miracleCarouselPage = new MiracleCarouselPage();
				miracleCarouselPage.Padding = new Thickness(0, Device.OnPlatform<int>(20, 0, 0), 0, 0);

				if (carouselPageDO.CarouselPages == null || carouselPageDO.CarouselPages.Count <= 0)
				{
					throw new Exception("Carousel page must have at least one page");
				}

				var lastUpdatedThreshold = LocalConfig.Current.ForcePageUpdateTimestamp;
				var force = false;

				foreach (var pageDo in carouselPageDO.CarouselPages)
				{
					var d = pageDo.LastUpdated < lastUpdatedThreshold;
					var formUpgrade = pageDo.LocallyAvailable && pageDo.LastUpdated < LocalConfig.Current.FormUpgradeTimestamp;
					var update = pageDo.LocallyAvailable
						&& (pageDo.Version != pageDo.ServerVersion || formUpgrade)
						&& (formUpgrade || d || force || (force = await Resolver.Resolve<IDialogs>().Confirm("Update", "Newer version of this form is available. Would you like to download?", "OK", "Cancel")));

					var miracleContentPage = await BuildDynamicContentPage(metaData, appPage.AppID, pageDo, lastPageContext, submissionDO, modal, update);

					miracleCarouselPage.Children.Add(miracleContentPage);
					if (page == pageDo)
					{
						miracleCarouselPage.CurrentPage = miracleContentPage;
					}
				}

				return miracleCarouselPage;
			}
			else if (appPage is MasterDetailPageDO)
			{
				MasterDetailPageDO masterDetailPageDO = (MasterDetailPageDO)appPage;
				if (subPageID > 0)
				{
					// A positive ID is accepted if it matches either the master or the detail
					// page; both are built regardless.
					if (!((masterDetailPageDO.MasterPage != null && masterDetailPageDO.MasterPage.PageID == subPageID)
						|| (masterDetailPageDO.DetailPage != null && masterDetailPageDO.DetailPage.PageID == subPageID)))
					{
						return null;
					}
				}
				else if(subPageID == 0)
				{
					return null;
				}

				if (masterDetailPageDO.MasterPage == null || masterDetailPageDO.DetailPage == null)
				{
					throw new Exception("MasterDetail page must have a master and detail content pages");
				}

				var lastUpdatedThreshold = LocalConfig.Current.ForcePageUpdateTimestamp;
				// If the user accepts the prompt for the master page, the detail page is refreshed
				// without a second prompt.
				var force = false;

				var miracleMasterContentPageStage1 = masterDetailPageDO.MasterPage;
				var d = miracleMasterContentPageStage1.LastUpdated < lastUpdatedThreshold;
				var formUpgrade = miracleMasterContentPageStage1.LocallyAvailable && miracleMasterContentPageStage1.LastUpdated < LocalConfig.Current.FormUpgradeTimestamp;
				var masterUpdate = miracleMasterContentPageStage1.LocallyAvailable
					&& (miracleMasterContentPageStage1.Version != miracleMasterContentPageStage1.ServerVersion || formUpgrade)
					&& (formUpgrade || d || force || (force = await Resolver.Resolve<IDialogs>().Confirm("Update", "Newer version of this form is available. Would you like to download?", "OK", "Cancel")));

				var miracleDetailContentPageStage1 = masterDetailPageDO.DetailPage;
				d = miracleDetailContentPageStage1.LastUpdated < lastUpdatedThreshold;
				formUpgrade = miracleDetailContentPageStage1.LocallyAvailable && miracleDetailContentPageStage1.LastUpdated < LocalConfig.Current.FormUpgradeTimestamp;
				var detailUpdate = miracleDetailContentPageStage1.LocallyAvailable
					&& (miracleDetailContentPageStage1.Version != miracleDetailContentPageStage1.ServerVersion || formUpgrade)
					&& (formUpgrade || d || force || (force = await Resolver.Resolve<IDialogs>().Confirm("Update", "Newer version of this form is available. Would you like to download?", "OK", "Cancel")));

				// The initializer awaits the master build before the detail build, so their
				// loaders and LoadPage calls run one after another.
				var masterDetailPage = new MasterDetailPage
				{
					Master = await BuildDynamicContentPage(metaData, appPage.AppID, miracleMasterContentPageStage1, lastPageContext, submissionDO, modal, masterUpdate),
					Detail = await BuildDynamicContentPage(metaData, appPage.AppID, miracleDetailContentPageStage1, lastPageContext, submissionDO, modal, detailUpdate)
				};
				masterDetailPage.Padding = new Thickness(0, Device.OnPlatform<int>(20, 0, 0), 0, 0);

				return masterDetailPage;
			}
			else
			{
				// Fallback for an unknown or null page type; its buttons call the AppController
				// reload and new-app methods.
				NoAppDataPage noAppDataPage = new NoAppDataPage();
				noAppDataPage.OnReloadApp += AppController.GetInstance().ReloadAppFromServer;
				noAppDataPage.OnNewApp += AppController.GetInstance().LoadNewAppFromServer;
				return noAppDataPage;
			}
		}

		/// <summary>
		/// Shows the page as the app's main page; a null page shows nothing.
		/// </summary>
		public async Task NavigateTo(Page page)
		{
			if (page != null)
			{
				await AppController.GetInstance().ShowNavigationPage(page, true);
			}
		}

		/// <summary>
		/// Shows a message to the user for the given number of seconds.
		/// </summary>
		public async Task DisplayAlert(string title, string message, int seconds)
		{
			// Seconds are converted to milliseconds (3 → 3000). The toast is always shown with the
			// Error style.
			await UIUtils.ShowToastAsync(title, message, ToastNotificationType.Error, seconds * 1000);
		}

		private async Task<MiracleDynamicContentPage> BuildDynamicContentPage(AppMetaDataDO metaData, int appID, PageDO pageDO, PageContext lastPageContext, PendingSubmissionDO submissionDO, bool modal, bool update)
		{
			PageDO fullPageDO = null;
			string errorMessage = null;
			bool loaderShowing = false;
			try
			{
				if (pageDO != null)
				{
					// The server is only contacted when an update was chosen or the page has no
					// layouts yet. Otherwise the given object is used as is.
					if (update || pageDO.PageLayouts == null || pageDO.PageLayouts.Count <= 0)
					{
						Func<Action, Task<PageDO>> LoadFunc = async (ShowLoader) =>
						{
							try
							{
								// Without a LoadPage subscriber the partial page is returned
								// unchanged.
								return this.LoadPage != null ? (await this.LoadPage(pageDO, ShowLoader, update)) : pageDO;
							}
							catch (Exception)
							{
								throw;
							}
						};
						// For pages flagged ShowLoader the loader is shown first and the load runs
						// on the thread pool with no callback. Otherwise the loader appears only
						// if the subscriber invokes the callback, which also records that it is
						// showing.
						if (pageDO.ShowLoader)
						{
							loaderShowing = true;
							await ShowLoaderWithDelay("Loading Page.");

							fullPageDO = await Task.Run(async () =>
							{
								return await LoadFunc(null);
							});
						}
						else
						{
							fullPageDO = await LoadFunc(() =>
							{
								loaderShowing = true;
								Resolver.Resolve<IDialogs>().ShowLoader("Please Wait", "Loading Page.");
							});
						}
					}
					else
					{
						fullPageDO = pageDO;
					}
				}
			}
			catch (BraraTor.Error.NotConnectedException ex)
			{
				// Connection failures keep their own message and are rethrown below as a plain
				// Exception after the loader is hidden.
				errorMessage = ex.Message;
			}
			catch (Exception ex)
			{
				// These two server messages are matched exactly. They become FormRemoveException
				// with a user-facing text, after the loader is hidden.
				if (ex.Message.Equals("Page not found"))
				{
					if (loaderShowing)
					{
						Resolver.Resolve<IDialogs>().HideLoader();
					}
					throw new FormRemoveException("This form is no longer available. Please update the application from settings.");
				}
				else if (ex.Message.Equals("Page is inactive"))
				{
					if (loaderShowing)
					{
						Resolver.Resolve<IDialogs>().HideLoader();
					}
					throw new FormRemoveException("Access to this form has been disabled. Update the app to fetch the latest forms.");
				}
				else
				{
					// Any other failure becomes "Could not load page: <message>".
					errorMessage = string.Format("Could not load page: {0}", ex.Message);
				}
			}

			if (errorMessage != null)
			{
				if (loaderShowing)
				{
					Resolver.Resolve<IDialogs>().HideLoader();
				}
				throw new Exception(errorMessage);
			}

			try
			{
				if (fullPageDO != null)
				{
					if (loaderShowing)
					{
						// The growing dots ("Loading Page.", "..", "...") update the loader text
						// as each build stage passes.
						await ShowLoaderWithDelay("Loading Page..");
					}

					// Each page gets its own PageContext with empty lookup tables. Control names
					// are matched case-insensitively. The form is read-only only when a submission
					// is given and marked ReadOnly.
					MiracleDynamicContentPage dynamicContentPage = new MiracleDynamicContentPage(metaData, fullPageDO, lastPageContext, new PageContext(DataContext.GetInstance(false))
					{
						AppID = appID,
						Actions = new Dictionary<int, List<ActionDO>>(),
						ControlDOs = new Dictionary<string, ControlDO>(),
						Controls = new Dictionary<string, View>(StringComparer.CurrentCultureIgnoreCase),
						RepeatedControls = new Dictionary<string, List<View>>(),
						PageDO = fullPageDO,
						SubmissionDO = submissionDO,
						ReadOnly = submissionDO != null && submissionDO.ReadOnly,
						IsModal = modal
					});

					if (submissionDO != null)
					{
						// Marks the pending submission as being edited once its page is built.
						submissionDO.Editing = true;
					}

					// Handlers forward page events to this class's public events; RenderComplete
					// is what hides the loader left showing here.
					dynamicContentPage.SaveDraftButton += dynamicPage_SaveDraftButton;
					dynamicContentPage.UIAction += dynamicPage_UIAction;
					dynamicContentPage.RenderComplete += dynamicPage_RenderComplete;
					dynamicContentPage.Destroyed += dynamicPage_Destroyed;
					dynamicContentPage.BackButtonPressed += dynamicPage_BackButtonPressed;

					if (loaderShowing)
					{
						await ShowLoaderWithDelay("Loading Page...");
					}

					// On success the loader is left up; dynamicPage_RenderComplete hides it later.
					return dynamicContentPage;
				}
				else
				{
					// Reached when the input pageDO was null or LoadPage returned null.
					return null;
				}
			}
			catch(Exception ex)
			{
				log.error("Error occured while rendering dynamic content page", ex);
				throw ex;
			}
			finally
			{
				loaderShowing = false;
			}
		}

		private async Task ShowLoaderWithDelay(string message)
		{
			// Shows the loader, then awaits a 1 ms delay on the thread pool, yielding before the
			// caller continues.
			Resolver.Resolve<IDialogs>().ShowLoader("Please Wait", message);

			await Task.Run(async () =>
			{
				await Task.Delay(1);
			});
		}

		private async Task<MiracleDynamicContentPage> GetMiracleDynamicContentPage(AppMetaDataDO metaData, int appID, PageDO fullPageDO, PendingSubmissionDO submissionDO)
		{
			MiracleDynamicContentPage miracleDynamicContentPage = null;
			bool Ispresent = false;
			try
			{
				// Construction and the cache lookup run on the thread pool.
				await Task.Run(() => {
					// The first request for a PageID builds a page, wires its events and caches a
					// weak reference. It does not pass lastPageContext, ReadOnly or IsModal.
					if (!dynamicContentPageCache.ContainsKey(fullPageDO.PageID))
					{
						miracleDynamicContentPage = new MiracleDynamicContentPage(metaData, fullPageDO, null, new PageContext(DataContext.GetInstance(false))
						{
							AppID = appID,
							Actions = new Dictionary<int, List<ActionDO>>(),
							ControlDOs = new Dictionary<string, ControlDO>(),
							Controls = new Dictionary<string, View>(StringComparer.CurrentCultureIgnoreCase),
							RepeatedControls = new Dictionary<string, List<View>>(),
							PageDO = fullPageDO,
							SubmissionDO = submissionDO
						});
						if (submissionDO != null)
						{
							submissionDO.Editing = true;
						}
						miracleDynamicContentPage.SaveDraftButton += dynamicPage_SaveDraftButton;
						miracleDynamicContentPage.UIAction += dynamicPage_UIAction;
						miracleDynamicContentPage.RenderComplete += dynamicPage_RenderComplete;
						miracleDynamicContentPage.Destroyed += dynamicPage_Destroyed;
						miracleDynamicContentPage.BackButtonPressed += dynamicPage_BackButtonPressed;
						dynamicContentPageCache[fullPageDO.PageID] = new WeakReference<MiracleDynamicContentPage>(miracleDynamicContentPage);
					}
					else
					{
						// If the cached page has been collected, TryGetTarget sets the out value
						// to null, so null is returned.
						Ispresent = dynamicContentPageCache[fullPageDO.PageID].TryGetTarget(out miracleDynamicContentPage);
					}
				});
			}
			catch (Exception ex)
			{
				log.error("Error occured while rendering dynamic content page", ex);
				throw ex;
			}
			return miracleDynamicContentPage;
		}

		private void dynamicPage_SaveDraftButton(object sender, PageEventArgs e)
		{
			if (SaveDraftButton != null)
			{
				SaveDraftButton(sender, e);
			}
		}

		private void dynamicPage_BackButtonPressed(object sender, PageEventArgs e)
		{
			// A back-button press is reported to subscribers as PageClosed.
			if (PageClosed != null)
			{
				PageClosed(sender, e);
			}
		}

		private void dynamicPage_Destroyed(object sender, PageEventArgs e)
		{
			if (PageDestroyed != null)
			{
				PageDestroyed(sender, e);
			}
		}

		private async Task dynamicPage_UIAction(ActionArgs args)
		{
			if (OnUIAction != null)
			{
				// The action is awaited, so the page's UIAction completes only after the
				// subscriber's handler does.
				await OnUIAction(args);
			}
		}

		private void dynamicPage_RenderComplete(object sender, PageEventArgs e)
		{
			// The loader is hidden only when no trigger is running on the page's context.
			if (e.Context.TriggerStatus.Running == null)
			{
				Resolver.Resolve<IDialogs>().HideLoader();
			}
		}
	}
}

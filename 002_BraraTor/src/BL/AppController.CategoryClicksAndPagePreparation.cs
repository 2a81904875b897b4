/*
 * Handles taps on app categories and category pages, then builds and shows the target page,
 * restoring a saved pending submission into it when one is given. HandleCategoryClick either
 * builds a landing page directly or shows a child selector page whose selection event leads
 * through CategoryChildSelected and HandleCategoryPageClick to PrepareAndShowPage.
 * PrepareAndShowPage relies on PrepareAndGetPage to build the page and then pushes it. The shared
 * navigating flag lets only one push run at a time and is cleared in finally blocks. Failures are
 * logged, the loader is hidden and an error toast is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Miracle.Expressions;
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Data.DO.Utils;
using BraraTor.Data.Models;
using BraraTor.Logging;
using BraraTor.MMPServiceClient;
using BraraTor.Security;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Utils;
using Toasts.Forms.Plugin.Abstractions;
using XLabs.Ioc;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;
using Miracle.Collections;
using System.Net.Http;

namespace BraraTor.BL
{
    /// <summary>
    /// AppController controls all app flow interactions, orchestrating local and server operations
    /// and managing User Interface events and flow
    /// </summary>
    public partial class AppController
    {
        /// <summary>
        /// Executes when category page is clicked.
        /// </summary>
        /// <param name="category">Category.</param>
        /// <param name="page">Page.</param>
        public async Task HandleCategoryClick(AppCategoryDO category, Page page)
        {
			// The timing scope spans the whole handler, including the error toast, so the recorded
			// time covers failed loads as well.
			using (var t = InsightsFacade.TrackTime("HandleCategoryClick",
										   new Dictionary<string, string>
										   {
											   { "Category", category.CategoryName },
											   { "AppID", category.AppID + "" },
											   { "LandingPageID", category.LandingPageID + "" }
										   }, true))
			{
				Page nextPage;
				Exception Error = null;
				try
				{
					// A positive LandingPageID means the category opens one page; zero or below
					// shows the category's child pages instead.
					if (category.LandingPageID > 0)
					{
						// Navigate directly to landing screen
						nextPage = await PrepareAndGetPage(category.LandingPageID, page.BindingContext as PageContext);
					}
					else
					{
						//Navigate to display children pages
						var categoryChildSelector = new CategoryChildSelectorPage(metaData, category);
						// Selecting a child goes through the permission check in
						// CategoryChildSelected before any page is built.
						categoryChildSelector.ChildSelected += CategoryChildSelected;
						categoryChildSelector.OnCategoryPageUpdate += LoadCategory;
						nextPage = categoryChildSelector;

					}
					// No next page or already navigating
					if (nextPage == null || navigating)
						return;

					// The flag is set only around the push and cleared in finally, so a failed
					// push does not block later navigation.
					try
					{
						navigating = true;

						await ShowNavigationPage(nextPage);
					}
					finally
					{
						navigating = false;
					}

				}
				catch (Exception ex)
				{
					// Exceptions from building or pushing the page are kept and reported after the
					// try block, together with hiding the loader.
					log.error("Error loading category page", ex);
					Error = ex;
				}
				if (Error != null)
				{
					Resolver.Resolve<IDialogs>().HideLoader();
					await UIUtils.ShowToastAsync("Error", "Error loading page: " + Error.Message, ToastNotificationType.Error, 2000);

				}
			}
        }

		/// <summary>
		/// Runs when a child page is picked in the category selector; it opens the page only if its
		/// permissions allow access.
		/// </summary>
		private async Task CategoryChildSelected(object sender, CategoryChildSelectorPage.CategoryChildSelectionEventArgs e)
        {
			Exception Error = null;
			try
			{
				//Validate permissions
				if (PermissionManager.GetAllowedPermissionTypes(e.CategoryPage.Permissions, dataContext)[PermissionType.Enabled])
				{
					// Enabled permission lets the page open by its ID; otherwise an access-denied
					// warning toast is shown and nothing opens.
					await HandleCategoryPageClick(e.CategoryPage.PageID);
				}
				else
				{
					await UIUtils.ShowToastAsync("Access Denied", "You don't have permission to access this page.", ToastNotificationType.Warning, 2000);
				}
			}
			catch (Exception ex)
			{
				log.error("Error loading category page", ex);
				Error = ex;
			}
			if (Error != null)
			{
				Resolver.Resolve<IDialogs>().HideLoader();
				await UIUtils.ShowToastAsync("Error", "Error loading page: " + Error.Message, ToastNotificationType.Error, 2000);

			}
        }
        /// <summary>
        /// Executes when category page is clicked.
        /// </summary>
        public async Task HandleCategoryPageClick(int pageID)
        {
			using (var t = InsightsFacade.TrackTime("HandleCategoryPageClick", new Dictionary<string, string> { { "pageID", pageID + "" } }, true))
			{
				// Page IDs of zero or below are ignored without any message.
				if (pageID > 0)
				{
					// Navigate directly to landing screen
					await PrepareAndShowPage(pageID);
				}

			}
        }
        /// <summary>
        /// Prepares the and show page.
        /// </summary>
        /// <returns>The and show page.</returns>
        /// <param name="pageID">Page I.</param>
        public async Task<bool> PrepareAndShowPage(int pageID, PageContext lastPageContext = null,
                                                   PendingSubmissionDO pendingDO = null,
                                                   bool modal = false, bool asMainPage = false, bool resetNavigation = false)
        {
            // Returns true only when the page was built and pushed; every failure path ends in the
            // catch block and returns false.
            try
            {
                Page page = await PrepareAndGetPage(pageID, lastPageContext, pendingDO, modal, resetNavigation);
                // A page that is null, or a navigation already in progress, takes the else branch,
                // which throws so both cases share the catch block's toast.
                if (page != null && !navigating)
                {
                    try
                    {
                        navigating = true;

                        // asMainPage and modal are passed through so the caller chooses how the
                        // page is presented.
                        await ShowNavigationPage(page, asMainPage, modal);
                    }
                    finally
                    {
                        navigating = false;
                    }
                    return true;
                }
                else
                {
                    if (page == null)
                        throw new InvalidOperationException("Page not found");
                    else
                        throw new InvalidOperationException("Already navigating to a page");
                }

            }
            catch(Exception ex)
            {
                log.error("Form Loading Failed: ", ex);
                Exception Error = ex;
                if (Error != null)
                {
                    Resolver.Resolve<IDialogs>().HideLoader();
                    // The toast is skipped when CheckErrorForceUpdate returns true for the
                    // message; the loader is hidden either way.
                    if(!DOUtils.CheckErrorForceUpdate(Error.Message))
                        await UIUtils.ShowToastAsync("", Error.Message, ToastNotificationType.Error, 2000);
                }
                return false;
            }
        }

        #region Prepare Controls
		/// <summary>
		/// Prepares and gets the page.
		/// </summary>
		/// <returns>The and get page.</returns>
		/// <param name="pageID">Page I.</param>
		/// <param name="lastPageContext">Last page context.</param>
		/// <param name="pendingDO">Pending do.</param>
		/// <param name="modal">If set to <c>true</c> modal.</param>
		public async Task<Page> PrepareAndGetPage(int pageID, PageContext lastPageContext = null,
                                                  PendingSubmissionDO pendingDO = null,
                                                  bool modal = false, bool resetNavigation = false)
		{
			using (var track = InsightsFacade.TrackTime("PrepareAndGetPage", new Dictionary<string, string> { { "PageID", pageID + "" } }, true))
			{
				// The first page description that holds pageID builds the page.
				Page nextPage = null;
				// Each page description is offered the ID in turn; ProcessPage returns null for
				// the ones that do not build it, so the first non-null result wins.
				foreach (var appPage in metaData.AppPages)
				{
					nextPage = await uiProcessor.ProcessPage(metaData, appPage, pageID, lastPageContext, navigation, pendingDO, modal);
					if (nextPage != null)
						break;
				}
				// When no description builds the ID, null is returned before any submission data
				// or title is applied.
				if (nextPage == null)
					return null;

				var currentPageContext = (nextPage.BindingContext as PageContext);
				// The built page may be a content page itself or a NavigationPage wrapping one;
				// both cases end up with the inner content page for the title step.
				MiracleContentPage contentPage = nextPage as MiracleContentPage ?? (nextPage as Xamarin.Forms.NavigationPage)?.CurrentPage as MiracleContentPage;

				// Restoring a pending submission needs both the saved submission and a page whose
				// binding context is a PageContext.
				if (pendingDO != null && currentPageContext != null)
				{
					// The saved data is rebuilt before it is read, since the steps below read
					// DataDO, FormDataIn, Data and PendingFiles.
					await pendingDO.RebuildData(false);

					// A saved entity instance is looked up again in the loaded entity data by its
					// ID; without one, the saved form input is used as the selected item.
					if (pendingDO.EntityInstanceID != null && pendingDO.EntityID > 0)
					{
						AppEntityDO pendingEntityDO = metaData.AppEntities.Where(t => t.ID == pendingDO.EntityID).FirstOrDefault();
						if (pendingEntityDO != null)
						{
							currentPageContext.In.SelectedItem = dataContext.Entity[pendingEntityDO.Name].Where(t => t.EntityDataDO.ID == pendingDO.EntityInstanceID).FirstOrDefault();
						}
					}
					else
					{
						if (pendingDO.DataDO.FormDataIn != null)
							currentPageContext.In.SelectedItem = pendingDO.DataDO.FormDataIn;
					}

					//repopulate group field controls							
					if (pendingDO.DataDO.Data != null)
                    {
                        // Data maps a control ID to a list of values that lines up with the
                        // controls carrying that ID in order; for two controls with ID 7 and
                        // Data[7] holding a and b, the first gets a and the second gets b.
                        foreach (var id in pendingDO.DataDO.Data.Keys)
                        {

                            var entityUIDs = currentPageContext.Controls.Where(p => (p.Value as IMiracleBindableObject)?.ID == id).ToList();
                            for (int x = 0; x < entityUIDs.Count; x++)
                            {
                                View entityUIView = entityUIDs[x].Value;
                                // An entry without a view stands for a repeater; the view then
                                // comes from the repeated-control set whose first item has the
                                // same ID, and that first item receives the value.
                                if (entityUIView == null)
                                {
                                    //Repeater Controls
                                    var repeatingControl = currentPageContext.RepeatedControls.Where((p) =>
                                    {
                                        IMiracleBindableObject o = (IMiracleBindableObject)(p.Value.FirstOrDefault());
                                        return o != null && o.ID == id;
                                    });
                                    if (repeatingControl != null)
                                        if (repeatingControl.FirstOrDefault().Value != null)
                                            entityUIView = repeatingControl.FirstOrDefault().Value.FirstOrDefault();
                                }
                                if (entityUIView is IMiracleEditableControl)
                                {
                                    IMiracleEditableControl fieldControl = entityUIView as IMiracleEditableControl;
                                    // Values are set only on editable controls, and only when the
                                    // list for the ID is not null.
                                    if (pendingDO.DataDO.Data.ContainsKey(id) && pendingDO.DataDO.Data[id] != null)
                                    {
                                        fieldControl.SetValue(pendingDO.DataDO.Data[id][x]);
                                    }
                                }
                            }

                        }
                    }
                    //repopulate file field controls
					if (pendingDO.DataDO.PendingFiles != null)
					{
						// Each pending-file field gets the first file saved under its ID, on the
						// first control carrying that ID.
						foreach (var id in pendingDO.DataDO.PendingFiles.Keys)
						{
							View entityUIView = currentPageContext.Controls.Where(p => (p.Value as IMiracleBindableObject).ID == id).FirstOrDefault().Value;

							if (entityUIView != null)
							{
								if (entityUIView is IMiracleEditableControl)
								{
									IMiracleEditableControl fieldControl = entityUIView as IMiracleEditableControl;
									if (pendingDO.DataDO.PendingFiles.ContainsKey(id) && pendingDO.DataDO.PendingFiles[id] != null)
									{
										fieldControl.SetValue(pendingDO.DataDO.PendingFiles[id][0]);
									}
								}
							}

						}
					}
				}

				// The title is evaluated only after the submission data is restored, so bindings
				// in the title read the restored context.
				if (contentPage != null)
				{
					// Set title with bindings on Init
					contentPage.Title = ExpressionEngine.Eval<string>(contentPage.BindingContext as PageContext, contentPage.Title, contentPage.BindingContext as PageContext, true);
				}

				return nextPage;
            }
		}
        #endregion
    }
}

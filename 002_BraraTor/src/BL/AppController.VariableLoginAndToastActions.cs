/*
 * Handles trigger actions for saving page variables, showing login, setting user profile data,
 * showing settings and notifications, calling a connector service and showing toasts. Trigger
 * parameters are read through `GetParam`, `GetJSONParam` and `GetExpressionParam`, and many string
 * values are evaluated with `ExpressionWithFallback`, which returns the raw text when evaluation
 * fails. The handlers share `loggedInUser`, `metaData`, `appID` and `db`. The login-after-logout
 * path runs in order: apply user info, hand the login to `dataContext`, load entities, then launch
 * the app. Page helpers at the end build the category page and the tasks page and wire their
 * events before showing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.MMPServiceClient;
using BraraTor.Transport;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;
using BraraTor.UI.Pages;
using CategoryPage = BraraTor.UI.Pages.CategoryPage;
using System.Text.RegularExpressions;
using BraraTor.UI;
using XLabs.Ioc;
using Miracle.Expressions;
using BraraTor.Data;
using BraraTor.Logging;
using BraraTor.Error;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using BraraTor.Diagnostics;
using Xamarin.Forms.Xaml;
using BraraTor.UI.Utils;
using BraraTor.UI.Controls;
using Toasts.Forms.Plugin.Abstractions;
using Plugin.Geolocator;

namespace BraraTor.BL
{
	public partial class AppController
	{
		#region trigger action handlers

		//Misc handlers

		private async Task SaveVariableActionAsync(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
		{
			// Without these parameters the scope is "Local" and the key is the current page name,
			// so each page stores its data under its own name.
			var scope = trigger.GetParam<string>("Scope", "Local");
			var key = trigger.GetParam<string>("Key", context.PageDO.PageName);

			// Both parameters are optional. `Mappings` renames control keys, and `Definition` adds
			// computed entries; either one may be null.
			var mappings = trigger.GetJSONParam<Dictionary<string, string>>("Mappings", null);
			var definition = trigger.GetJSONParam<Dictionary<string, string>>("Definition", null);

			var obj = new Dictionary<string, object>();

			//Extract defined expressions
			if (definition != null && definition.Count > 0)
			{
				// Each definition value is evaluated as an expression. An empty value stores null
				// under its key, and the key is still added.
				foreach (var kvp in definition)
				{
					var key2 = kvp.Key;
					object val = null;

					if (!string.IsNullOrEmpty(kvp.Value))
					{
						val = ExpressionWithFallback<object>(kvp.Value, actionArgs);
					}

					obj[key2] = val;
				}
			}

			//Extract from any editable controls found on context
			var editableControls = context.Controls.Where(t => t.Value is IMiracleEditableControl);

			// Control values are written after the definitions, so a control with the same key
			// replaces that entry. For example, a definition "Name" and a control "Name" leave the
			// control's value.
			foreach (var kvp in editableControls)
			{
				var key2 = kvp.Key;

				//Check mappings
				var mappedKey = mappings != null && mappings.ContainsKey(kvp.Key) ? mappings[kvp.Key] : null;

				var value = (kvp.Value as IMiracleEditableControl).GetValue();

				if (!string.IsNullOrEmpty(mappedKey))
				{
					// The mapped key is itself an expression. If it fails or evaluates to null,
					// the mapping text is used as the key as written.
					key2 = ExpressionWithFallback<string>(mappedKey, actionArgs);
				}

				obj[key2] = value;
			}

			// The whole dictionary is stored as a single variable under `key` in the chosen scope.
			await SetVar(key, obj, scope, context);
		}

		//Authorization handlers

		private async Task ShowAppLoginAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
		{
			if (metaData.LoginPage != null)
			{
				//Show new login page
				await PrepareAndShowPage(metaData.LoginPage.AppPageID, context);
			}
			else
			{
				//We go to home page, as else we might go into an endless blank login page trigger loop as login page would be missing
				SetMainPage(GetCategoryPage());
			}
		}

		private async Task ShowAppLoginAfterLogoutAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
		{
			// User info is applied first, so `dataContext` receives the updated and possibly saved
			// user.
			await SetUserInfoAction(actionArgs, trigger, context);

			dataContext.SetLogin(loggedInUser);

			var forceShowCategory = trigger.GetParam<bool>("ForceShowCategory", false);

			// If the entities fail to load, the app falls back to `LoadAppBusinessData` and skips
			// the notification steps.
			if (!await LoadEntitiesFromDB())
			{
				SetMainPage(LoadAppBusinessData(false, forceShowCategory));
				return;
			}

			await TriggerAppNotificationsIfAny(metaData.AppID);

			await LoadAppNotificationInstances(appID, true);

			SetMainPage(await LaunchApp(false, false, forceShowCategory));
		}

		/// <summary>
		/// Sets the current logged-in user's custom profile and extra data
		/// </summary>
		/// <param name="actionArgs"></param>
		/// <param name="trigger"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		private async Task SetUserInfoAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
		{
			// When `SetUserInfo` is false, `RememberAnonymousLogin` alone still saves the retained
			// flag.
			var setInfo = trigger.GetParam<bool>("SetUserInfo", false);
			var rememberLogin = trigger.GetParam<bool>("RememberAnonymousLogin", false);
			if (setInfo)
			{
				var email = trigger.GetExpressionParam<string>("UserEmail", actionArgs);
				var displayName = trigger.GetExpressionParam<string>("UserDisplayName", actionArgs);
				var firstName = trigger.GetExpressionParam<string>("UserFirstName", actionArgs);
				var lastName = trigger.GetExpressionParam<string>("UserLastName", actionArgs);
				var fullName = trigger.GetExpressionParam<string>("UserFullName", actionArgs);
				var middleName = trigger.GetExpressionParam<string>("UserMiddleName", actionArgs);
				var profilePicture = trigger.GetExpressionParam<string>("UserProfilePicture", actionArgs);

				var extras = trigger.GetJSONParam<Dictionary<string, string>>("Extras", null);
				var roles = trigger.GetJSONParam<Dictionary<string, string>>("Roles", null);

				//Check values
				if (!string.IsNullOrEmpty(email))
				{
					// The email is validated before any field is assigned, so a `FormatException`
					// leaves `loggedInUser` unchanged and unsaved.
					if (!Regex.IsMatch(email,
							@"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z",
							RegexOptions.IgnoreCase))
					{
						throw new FormatException($"Invalid email address format");
					}

					loggedInUser.Email = email;
				}

				// Empty values are skipped, so they never clear a field that already holds a
				// value.
				if (!string.IsNullOrEmpty(displayName))
				{
					loggedInUser.DisplayName = displayName;
				}

				if (!string.IsNullOrEmpty(firstName))
				{
					loggedInUser.FirstName = firstName;
				}

				if (!string.IsNullOrEmpty(lastName))
				{
					loggedInUser.LastName = lastName;
				}

				if (!string.IsNullOrEmpty(fullName))
				{
					loggedInUser.FullName = fullName;
				}

				if (!string.IsNullOrEmpty(middleName))
				{
					loggedInUser.MiddleName = middleName;
				}

				if (!string.IsNullOrEmpty(profilePicture))
				{
					loggedInUser.ProfilePictureBase64 = profilePicture;
				}

				if (extras != null && extras.Count > 0)
				{
					// Extras are replaced as a whole, not merged, and only when at least one entry
					// is given. Each value is evaluated, and on failure the raw text is kept.
					loggedInUser.Extras = new DictionaryContext<object>();

					foreach (var kvp in extras)
					{
						var key = kvp.Key;
						object value = null;

						if (!string.IsNullOrEmpty(kvp.Value))
						{
							value = ExpressionWithFallback<string>(kvp.Value, actionArgs);
						}

						loggedInUser.Extras.Add(key, value);
					}
				}

				if (roles != null && roles.Count > 0)
				{
					// Roles are also replaced as a whole. Each key becomes a role ID, and its
					// evaluated value becomes the role name, tied to the user's `AppID` and
					// `LoginID`.
					loggedInUser.Roles = new List<UserRoleDO>();

					foreach (var kvp in roles)
					{
						var key = kvp.Key;
						string value = null;

						if (!string.IsNullOrEmpty(kvp.Value))
						{
							value = ExpressionWithFallback<string>(kvp.Value, actionArgs);
						}

						loggedInUser.Roles.Add(new UserRoleDO
						{
							AppID = loggedInUser.AppID,
							LoginID = loggedInUser.LoginID,
							ID = key,
							Name = value
						});
					}
				}

				// When `SetUserInfo` is true, the flag is always overwritten, so a false value
				// clears an earlier retention.
				loggedInUser.IsRetained = rememberLogin;

				await db.SaveUser(loggedInUser);
			}
			else if (rememberLogin)
			{
				loggedInUser.IsRetained = rememberLogin;
				await db.SaveUser(loggedInUser);
			}
		}

		private async Task SyncOptionsClickHandler(object sender)
		{
			await ShowSyncPage();
		}

		private async Task SettingsClickHandler(object sender)
		{
			var settingsPage = new SettingsPage(metaData.AppSettings);
			// Every handler is attached before the page is shown, so no event is missed.
			settingsPage.OnSave += async (page, controls) => await saveAppSettings(controls);
			settingsPage.OnLogout += async (page, userName) => await LogoutClickHandler();
			settingsPage.OnClear += async page =>
			{
				await ClearApplication();
				await InitMainPage();
			};
			// A metadata update downloads the page list again, passing true and the progress
			// callback.
			settingsPage.OnMetaDataUpdate += progress => DownloadPageList(appCode, metaData, true, progress);
			LoadSettings(metaData, settingsPage);
			await ShowNavigationPage(settingsPage, false, false);
		}

		private async Task ShowSettingsAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
		{
			await SettingsClickHandler(null);
		}

		private async Task ShowNotificationsAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
		{
			await NotificationsClickHandler(null, null);
		}

		private async Task<bool> CallServiceAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
		{
			try
			{
				var client = GetServiceClient();
				// Without a logged-in user, the request carries an empty token.
				var request = new callServiceRequest(appID, trigger.ConnectorID, trigger.ServiceID, loggedInUser != null ? loggedInUser.Token : "");

				return await client.CallServiceAsync(loggedInUser, request);
			}
			catch (NetworkException ex)
			{
				throw ex;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		private async Task<bool> ShowToastAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
		{
			var title = trigger.GetParam<string>("Title", null);
			var message = trigger.GetParam<string>("Message", null);
			// These parameter names are lowercase. The match is case-sensitive, so "Error" or a
			// missing type falls back to Info.
			var type = trigger.GetParam<string>("type", null);
			var wait = trigger.GetParam<bool>("wait", false);

			ToastNotificationType toastType;

			switch (type)
			{
				case "error":
					toastType = ToastNotificationType.Error;
					break;
				case "warning":
					toastType = ToastNotificationType.Warning;
					break;
				case "success":
					toastType = ToastNotificationType.Success;
					break;
				default:
					toastType = ToastNotificationType.Info;
					break;
			}

			// With `wait`, the awaited toast result is returned. Without it, the toast is started
			// and true is returned at once.
			if (wait)
			{
				return await UIUtils.ShowToastAsync(title, message, toastType, 3000);
			}

			UIUtils.ShowToast(title, message, toastType, 3000);

			return true;
		}

		#endregion

        /// <summary>
        /// Builds expression data from the text and the action args, then evaluates it against
        /// `context`. A null result or any exception returns the original text cast to `T`. For
        /// example, a failing "Price*2" returns "Price*2".
        /// </summary>
        internal static T ExpressionWithFallback<T>(string expression, ActionArgs args, bool monitor = false, object context = null)
        {
            try
            {
                ExpressionData data = BuildExpressionData(expression, args, monitor);
                T _return = ExpressionEngine.Eval<T>(context, data);
                if (_return != null)
                    return _return;
            }
            catch (Exception)
            {
                //ignore
            }
            // This cast succeeds only when `T` is `string` or `object`. For other types it throws
            // `InvalidCastException`.
            return (T)(object)expression;
        }

        public Page GetCategoryPage()
        {
            // The timing scope ends when the using block is disposed, so it covers building the
            // page and wiring its events.
            using (InsightsFacade.TrackTime("ShowCategoryPage"))
            {
                // The notifications callback passes null for every argument, which
                // `ShowNotificationsAction` ignores.
                var catPage = (CategoryPage)PageFactory.GetCategoryPage(metaData, metaData.AppCategories, HandleCategoryClick, ReloadCategories, p => ShowNotificationsAction(null, null, null),
                    p => ShowPendingSubmissionsPageAsync(), SyncOptionsClickHandler, SettingsClickHandler, p => StartNow(), uiTaskScheduler);
                catPage.ChildSelected += CategoryChildSelected;
                catPage.OnShowPendingSubmissions += syncPage_OnShowPendingSubmissions;
                return catPage;
            }
        }

        private async Task StartNow()
        {
            // The task events are wired before the page is pushed.
            MyTasksPage mtPage = new MyTasksPage(null);
            mtPage.OnDeleteCompletedTasks += this.TaskPage_OnDeleteCompletedTasks;
            mtPage.OnTaskSelected += this.TaskPage_OnTaskSelected;
            mtPage.OnTaskUpdate += this.TaskPage_OnTaskUpdate;
            await ShowNavigationPage(mtPage, false);
        }
	}
}

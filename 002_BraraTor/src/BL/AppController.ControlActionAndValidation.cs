/*
 * Runs the ordered chain of triggers attached to a control's action, and checks page inputs before
 * any submit-style trigger runs. HandleControlAction blocks a second run for the same control,
 * puts the action's data into the page's outgoing selected item for the duration, then walks the
 * triggers in order. For each trigger it records a TriggerStatus on the page and dispatches on the
 * trigger type's lower-case name. The first trigger that produces an error message stops the chain
 * with an error toast. ValidateControls and ValidateControl collect required-field and rule
 * failures from both plain and repeated controls into one message. Navigation-style triggers share
 * the navigating flag, and the finally block restores the selection and releases the control.
 */
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Data.Models;
using BraraTor.Error;
using BraraTor.Localization;
using BraraTor.Logging;
using BraraTor.MMPServiceClient;
using BraraTor.Transport;
using BraraTor.UI;
using BraraTor.UI.Utils;
using BraraTor.UI.Controls;
using Miracle.Expressions;
using Newtonsoft.Json;
using Plugin.Geolocator;
using Plugin.Media;
using Plugin.Permissions;
using SQLite.Net;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Toasts.Forms.Plugin.Abstractions;
using XLabs.Ioc;
using Xamarin.Forms;

namespace BraraTor.BL
{
	public partial class AppController
	{
		/// <summary>
		/// Handles one action for a control. The outer try catches anything not handled by a
		/// trigger's own catch, and the finally always undoes the selection swap and releases the
		/// control from handleQueue. Per-trigger failures are turned into messages rather than
		/// thrown, so one failing trigger ends the chain without reaching the outer catch.
		/// </summary>
		public async Task HandleControlAction(ActionArgs args)
		{
			// Times the whole handling under one tracking scope. The PageID tag comes from the
			// page when one is given, otherwise from the action.
			using (InsightsFacade.TrackTime("HandleControlAction", new Dictionary<string, string>
			{
				{ "ActionID", args.Action.ID.ToString() ?? "" },
				{ "Action", args.Action.ActionName ?? "" },
				{ "AppID", args.Action.AppID.ToString() ?? "" },
				{ "PageID", ((args.Page != null) ? args.Page.PageID : args.Action.PageID).ToString() ?? "" }
			}, true))
			{
				// These three values record what was changed so the finally block can undo exactly
				// that much and no more.
				object selectedView = null;
				bool replaceSelection = false;
				bool addedToQueue = false;
				PageContext pageContext = (args?.PageContext);
				// A repeater row's context is replaced by its Page. From here on, validation,
				// control lookups and trigger status all work against the whole page rather than
				// the single row.
				PageContext interfaceType = pageContext;
				if (interfaceType is RepeaterContext)
				{
					interfaceType = ((RepeaterContext)interfaceType).Page;
				}
				try
				{
					if (args.UIControl != null)
					{
						// A second tap on a control whose action is still running is dropped. This
						// return happens before addedToQueue is set, so the finally block leaves
						// the first run's entry in handleQueue.
						if (handleQueue.Contains(args.UIControl))
						{
							InsightsFacade.Track("Already handling an action for this control");
							return;
						}
						handleQueue.Add(args.UIControl);
						addedToQueue = true;
					}
					// When the action carries row data, that data becomes Out.SelectedItem while
					// the triggers run. The previous item is kept in selectedView and put back in
					// the finally block.
					if (args.Data != null && interfaceType != null)
					{
						selectedView = interfaceType.Out.SelectedItem;
						replaceSelection = true;
						interfaceType.Out.SelectedItem = args.Data;
					}
					bool longOperation = false;
					TriggerDO trigger;
					// The triggers are walked by hand so that a break can stop the chain at the
					// first failure, or at a declined confirm. The counter i gives each status its
					// 0-based position.
					using (IEnumerator<TriggerDO> enumerator = args.Action.Triggers.GetEnumerator())
					{
						int i = 0;
						while (enumerator.MoveNext())
						{
							trigger = enumerator.Current;
							TriggerType triggerType = (TriggerType)trigger.TriggerType;
							// The switch labels below are all lower case, so the enum name is
							// lowered before matching.
							string text = triggerType.ToString().ToLower();
							string loadingDescription = "";
							string execResultException = null;
							// SubmitTrigger is true for any name starting with "submit"
							// (submitdata, submitlater, submitlogin) and for the four account
							// triggers listed. Only these triggers go through ValidateControls
							// before running.
							TriggerStatus triggerStatus = new TriggerStatus
							{
								Trigger = trigger,
								Running = true,
								Index = i++,
								SubmitTrigger = (text.StartsWith("submit") || new string[4]
								{
									"updateprofile",
									"registeruser",
									"forgotpassword",
									"changepassword"
								}.Contains(text))
							};
							// A status is only recorded when the page keeps a TriggerStatus list.
							// Otherwise the object is still used locally to decide success or
							// failure.
							if (interfaceType != null)
							{
								if (interfaceType.TriggerStatus != null)
								{
									interfaceType.TriggerStatus.Add(triggerStatus);
								}
							}
							string loaderNamed;
							// GetTriggerName returns null only for submitlogin. Every other name
							// yields a string, possibly empty, so for nearly every trigger the
							// button is disabled, longOperation is set, and the loader is hidden
							// and the button re-enabled once after the loop.
							if ((loaderNamed = GetTriggerName(text)) != null)
							{
								ToggleButton(args, false);
								triggerStatus.LongOperation = (longOperation = true);
								// The loader title and message can be overridden per trigger by
								// its LoaderTitle and LoaderMessage parameters. The defaults are
								// "Please Wait" and the localized loader text.
								string loaderTitle = trigger.GetParam("LoaderTitle", "Please Wait");
								string message = trigger.GetParam("LoaderMessage", loaderNamed);
								// getdata shows no modal loader. It reports progress through
								// OnAppLevelProgressUpdate instead.
								if (text != "getdata")
								{
									Resolver.Resolve<IDialogs>().ShowLoader(loaderTitle, message, -1f);
								}
							}
							// For a submit trigger, ValidateControls runs first and its message
							// goes into execResultException. A non-empty message skips the switch
							// entirely, and the failure path after the switch shows it with an
							// empty title. Non-submit triggers never validate.
							if (!triggerStatus.SubmitTrigger || string.IsNullOrEmpty(execResultException = ValidateControls(interfaceType)))
							{
								switch (text)
								{
								case "submitdata":
								{
									bool useBackup = false;
									// With RetainSubmission set, a connection failure is treated
									// as a retained submission rather than an error.
									bool retainData = trigger?.GetParam("RetainSubmission", defaultValue: false) ?? false;
									try
									{
										// Fails before any save when the server is unreachable.
										// The exception goes through the same catch as a failed
										// submission.
										if (!Reachability.IsServerReachable())
										{
											throw new NotConnectedException("You must be connected to the internet in order to submit data");
										}
										// The progress callback marshals each loader update onto
										// the main thread with BeginInvokeOnMainThread. This keeps
										// the dialog updates on the UI thread wherever the
										// callback is invoked from.
										triggerStatus.Result = await SaveOrSubmitDataAction(args, trigger, interfaceType, false, false, delegate(string statusMessage, float progress)
										{
											Device.BeginInvokeOnMainThread(delegate
											{
												Resolver.Resolve<IDialogs>().ShowLoader("Submitting", $"{statusMessage}", progress);
											});
										}, retainData);
										Resolver.Resolve<IDialogs>().HideLoader();
										UIUtils.ShowToast("Success", "Data Submitted Successfully", ToastNotificationType.Success, 1500);
									}
									catch (Exception ex21)
									{
										triggerStatus.Error = ex21;
										log.warn("Error occured while submitting data", ex21);
										// When the submission is retained and the failure is a
										// connection failure, execResultException stays null. The
										// chain then continues as if it had succeeded, and only
										// the warning toast below is shown.
										if (retainData && IsConnectionFailure(ex21))
										{
											useBackup = true;
										}
										else
										{
											loadingDescription = "Submit Failed";
											execResultException = ex21.Message;
										}
									}
									if (useBackup)
									{
										Resolver.Resolve<IDialogs>().HideLoader();
										await UIUtils.ShowToastAsync("Error", "Could not connect to server", ToastNotificationType.Warning, 3000);
									}
									break;
								}
								case "completetask":
								{
									// Needs the page's incoming selected item to be a TaskDO.
									// Otherwise the case does nothing and the trigger still counts
									// as a success.
									if (interfaceType == null || interfaceType.In == null || interfaceType.In.SelectedItem == null || !(interfaceType.In.SelectedItem is TaskDO))
									{
										break;
									}
									TaskDO taskDO = interfaceType.In.SelectedItem as TaskDO;
									// Only tasks of type "Normal" are sent to the server. Any
									// other type falls through unchanged and is still treated as
									// success.
									if (taskDO.TaskType == "Normal")
									{
										MMPTaskResult mMPTaskResult = await CompleteTaskOnServer(taskDO);
										// The server status is compared case-insensitively. On
										// success the local task is marked and saved with the
										// device's current time. On failure only a toast is shown
										// and execResultException stays null, so the chain
										// continues.
										if (mMPTaskResult.statusResult.ToLower() == "success")
										{
											taskDO.Status = "Complete";
											taskDO.CompletedDate = DateTime.Now;
											await db.SaveTask(taskDO);
										}
										else
										{
											await UIUtils.ShowToastAsync("Error", $"Task could not be marked as completed. {mMPTaskResult.error.Message}. {mMPTaskResult.error.InnerException?.Message}", ToastNotificationType.Error, 2000);
										}
									}
									break;
								}
								case "approvetask":
								{
									if (interfaceType == null || interfaceType.In == null || interfaceType.In.SelectedItem == null || !(interfaceType.In.SelectedItem is TaskDO))
									{
										break;
									}
									TaskDO taskDO2 = interfaceType.In.SelectedItem as TaskDO;
									// Same flow as completetask but with no TaskType filter, and
									// the local status becomes "Approved".
									MMPTaskResult mMPTaskResult2 = await ApproveTaskOnServer(taskDO2);
									if (mMPTaskResult2.statusResult.ToLower() == "success")
									{
										taskDO2.Status = "Approved";
										taskDO2.CompletedDate = DateTime.Now;
										await db.SaveTask(taskDO2);
									}
									else
									{
										await UIUtils.ShowToastAsync("Error", $"Task could not be marked as completed. {mMPTaskResult2.error.Message}. {mMPTaskResult2.error.InnerException?.Message}", ToastNotificationType.Error, 2000);
									}
									break;
								}
								case "rejecttask":
								{
									if (interfaceType == null || interfaceType.In == null || interfaceType.In.SelectedItem == null || !(interfaceType.In.SelectedItem is TaskDO))
									{
										break;
									}
									TaskDO taskDO3 = interfaceType.In.SelectedItem as TaskDO;
									// Same flow as approvetask, with the local status set to
									// "Rejected".
									MMPTaskResult mMPTaskResult3 = await RejectTaskOnServer(taskDO3);
									if (mMPTaskResult3.statusResult.ToLower() == "success")
									{
										taskDO3.Status = "Rejected";
										taskDO3.CompletedDate = DateTime.Now;
										await db.SaveTask(taskDO3);
									}
									else
									{
										await UIUtils.ShowToastAsync("Error", $"Task could not be marked as completed. {mMPTaskResult3.error.Message}. {mMPTaskResult3.error.InnerException?.Message}", ToastNotificationType.Error, 2000);
									}
									break;
								}
								case "savedraft":
									// navigating is shared by every guarded case. While another
									// guarded trigger is in progress this one is skipped, and the
									// skip counts as success. The finally block clears the flag
									// even when the call throws.
									if (navigating)
									{
										break;
									}
									try
									{
										navigating = true;
										await PrepareDefaultActionAsync(args, trigger, interfaceType);
									}
									catch (Exception ex25)
									{
										triggerStatus.Error = ex25;
										log.warn("Error occured while saving as draft", ex25);
										loadingDescription = "Save As Draft Failed";
										execResultException = ex25.Message;
									}
									finally
									{
										navigating = false;
									}
									break;
								case "submitlater":
								{
									if (navigating)
									{
										break;
									}
									try
									{
										navigating = true;
										// Queues the submission instead of sending it: no
										// reachability check and no progress callback, and success
										// shows a "Queued" toast.
										Resolver.Resolve<IDialogs>().ShowLoader("Please Wait", "Adding to queue", -1f);
										triggerStatus.Result = await SaveOrSubmitDataAction(args, trigger, interfaceType, false, true, null, true);
										Resolver.Resolve<IDialogs>().HideLoader();
										UIUtils.ShowToast("Queued", "Now waiting for submission", ToastNotificationType.Success, 1500);
									}
									catch (Exception ex22)
									{
										triggerStatus.Error = ex22;
										log.warn("Error occured while adding in the queue for submission", ex22);
										loadingDescription = "Submit To Queue Failed";
										execResultException = ex22.Message;
									}
									finally
									{
										navigating = false;
									}
									break;
								}
								case "submitlogin":
								{
									if (navigating)
									{
										break;
									}
									try
									{
										navigating = true;
										// Runs without its own loader, because GetTriggerName
										// returns null for submitlogin.
										triggerStatus.Result = await LogIn(args, trigger, interfaceType);
									}
									catch (Exception ex23)
									{
										triggerStatus.Error = ex23;
										log.warn("Error occured while logging in", ex23);
										loadingDescription = "";
										// A connection failure shows the login-specific localized
										// text when it is non-blank, otherwise the general
										// no_connection text. The empty loadingDescription gives
										// the error toast no title.
										if (IsConnectionFailure(ex23))
										{
											string text2 = Strings.no_connection_login;
											if (!string.IsNullOrWhiteSpace(text2))
											{
												execResultException = text2;
											}
											else
											{
												execResultException = Strings.no_connection;
											}
										}
										else
										{
											execResultException = ex23.Message;
										}
									}
									finally
									{
										navigating = false;
									}
									break;
								}
								case "updateprofile":
								{
									if (navigating)
									{
										break;
									}
									try
									{
										navigating = true;
										triggerStatus.Result = await REST_UpdateProfile(trigger, interfaceType, args);
									}
									catch (Exception ex24)
									{
										triggerStatus.Error = ex24;
										log.warn("Error occured while updating profile", ex24);
										loadingDescription = "";
										if (IsConnectionFailure(ex24))
										{
											// Same fallback pattern as login, using the
											// profile-specific connection text.
											string text3 = Strings.no_connection_updateprofile;
											if (!string.IsNullOrWhiteSpace(text3))
											{
												execResultException = text3;
											}
											else
											{
												execResultException = Strings.no_connection;
											}
										}
										else
										{
											execResultException = ex24.Message;
										}
									}
									finally
									{
										navigating = false;
									}
									break;
								}
								case "performclick":
									try
									{
										// The Identifier parameter names a control on the page. An
										// unknown identifier throws into the catch below. A known
										// control that is not IClickableControl is silently
										// ignored.
										string identifier = trigger.GetParam<string>("Identifier", null);
										if (interfaceType.Controls.ContainsKey(identifier))
										{
											View control = interfaceType.Controls[identifier];
											if (control is IClickableControl)
											{
												(control as IClickableControl).PerformClick();
											}
										}
										else
										{
											throw new Exception("Could not handle control action due to invalid identifier");
										}
									}
									catch (Exception ex36)
									{
										triggerStatus.Error = ex36;
										log.warn("Error occured while performclick", ex36);
										loadingDescription = "Perform Click Failed";
										if (IsConnectionFailure(ex36))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex36.Message;
										}
										log.error("Could not handle control action", ex36);
									}
									break;
								case "registeruser":
								{
									if (navigating)
									{
										break;
									}
									try
									{
										navigating = true;
										// Unlike login, profile and password reset, registration
										// has no specific connection text and always falls back to
										// no_connection.
										triggerStatus.Result = await REST_Register(interfaceType, args, trigger);
									}
									catch (Exception ex28)
									{
										triggerStatus.Error = ex28;
										log.warn("Error occured while registering", ex28);
										loadingDescription = "";
										if (IsConnectionFailure(ex28))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex28.Message;
										}
									}
									finally
									{
										navigating = false;
									}
									break;
								}
								case "forgotpassword":
								{
									if (navigating)
									{
										break;
									}
									try
									{
										navigating = true;
										triggerStatus.Result = await ExecForgotPassword(args, trigger, interfaceType);
									}
									catch (Exception ex17)
									{
										triggerStatus.Error = ex17;
										log.warn("Error occured while performing forgot password call", ex17);
										loadingDescription = "";
										if (IsConnectionFailure(ex17))
										{
											// Prefers the reset-password connection text, falling
											// back to the general one when it is blank.
											string text4 = Strings.no_connection_resetPassword;
											if (!string.IsNullOrWhiteSpace(text4))
											{
												execResultException = text4;
											}
											else
											{
												execResultException = Strings.no_connection;
											}
										}
										else
										{
											execResultException = ex17.Message;
										}
									}
									finally
									{
										navigating = false;
									}
									break;
								}
								case "changepassword":
									if (navigating)
									{
										break;
									}
									try
									{
										navigating = true;
										triggerStatus.Result = await REST_ChangePassword(interfaceType, args, trigger);
									}
									catch (Exception ex27)
									{
										triggerStatus.Error = ex27;
										log.warn("Error occured while changing password", ex27);
										// Failures here are toasted under the fixed title "Error".
										loadingDescription = "Error";
										if (IsConnectionFailure(ex27))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex27.Message;
										}
									}
									finally
									{
										navigating = false;
									}
									break;
								case "emailpdf":
								{
									try
									{
										// Not guarded by navigating, so it can run while a
										// navigation trigger is in progress.
										triggerStatus.Result = await ProcessSubmitAction(args, interfaceType);
									}
									catch (Exception ex14)
									{
										triggerStatus.Error = ex14;
										log.warn("Error occured while sending email", ex14);
										loadingDescription = "Send Email Failed";
										if (IsConnectionFailure(ex14))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex14.Message;
										}
									}
									break;
								}
								case "showcategory":
									if (navigating)
									{
										break;
									}
									try
									{
										navigating = true;
										// Replaces the main page synchronously, so the navigating
										// flag is only held for the duration of that call.
										SetMainPage(GetCategoryPage());
									}
									catch (Exception ex5)
									{
										triggerStatus.Error = ex5;
										log.warn("Error occured while showing category page", ex5);
										loadingDescription = "Show Category Failed";
										if (IsConnectionFailure(ex5))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex5.Message;
										}
									}
									finally
									{
										navigating = false;
									}
									break;
								case "showsettings":
									if (navigating)
									{
										break;
									}
									try
									{
										navigating = true;
										await ShowSettingsAction(args, trigger, interfaceType);
									}
									catch (Exception ex19)
									{
										triggerStatus.Error = ex19;
										log.warn("Error occured while showing settings page", ex19);
										loadingDescription = "Show Settings Failed";
										if (IsConnectionFailure(ex19))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex19.Message;
										}
									}
									finally
									{
										navigating = false;
									}
									break;
								case "showdrafts":
									if (navigating)
									{
										break;
									}
									try
									{
										navigating = true;
										await ShowPendingSubmissionsPageAsync();
									}
									catch (Exception ex12)
									{
										triggerStatus.Error = ex12;
										log.warn("Error occured while showing drafts page", ex12);
										loadingDescription = "Show Drafts Failed";
										if (IsConnectionFailure(ex12))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex12.Message;
										}
									}
									finally
									{
										navigating = false;
									}
									break;
								case "showsync":
									if (navigating)
									{
										break;
									}
									try
									{
										navigating = true;
										await ShowSyncPage();
									}
									catch (Exception ex6)
									{
										triggerStatus.Error = ex6;
										log.warn("Error occured while showing sync page", ex6);
										loadingDescription = "Show Sync Failed";
										if (IsConnectionFailure(ex6))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex6.Message;
										}
									}
									finally
									{
										navigating = false;
									}
									break;
								case "shownotifications":
									if (navigating)
									{
										break;
									}
									try
									{
										navigating = true;
										await ShowNotificationsAction(args, trigger, interfaceType);
									}
									catch (Exception ex32)
									{
										triggerStatus.Error = ex32;
										log.warn("Error occured while showing notifications page", ex32);
										loadingDescription = "Show Notifications Failed";
										if (IsConnectionFailure(ex32))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex32.Message;
										}
									}
									finally
									{
										navigating = false;
									}
									break;
								case "showlogin":
									// Unlike the other show* cases, this one does not check or set
									// navigating.
									try
									{
										await ShowAppLoginAction(args, trigger, interfaceType);
									}
									catch (Exception ex13)
									{
										triggerStatus.Error = ex13;
										log.warn("Error occured while showing category page", ex13);
										loadingDescription = "Show Login Failed";
										if (IsConnectionFailure(ex13))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex13.Message;
										}
									}
									break;
								case "setvariables":
									if (navigating)
									{
										break;
									}
									try
									{
										navigating = true;
										await SaveVariableActionAsync(args, trigger, interfaceType);
									}
									catch (Exception ex29)
									{
										triggerStatus.Error = ex29;
										log.warn("Error occured while setting variables", ex29);
										loadingDescription = "Failed To Set Variables";
										if (IsConnectionFailure(ex29))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex29.Message;
										}
									}
									finally
									{
										navigating = false;
									}
									break;
								case "navigatepage":
									try
									{
										// Not guarded by navigating. Failures are reported under
										// "Navigate failed".
										await DisplayPageAction(interfaceType, trigger, args);
									}
									catch (Exception ex33)
									{
										log.warn("Error occured while downloading document", ex33);
										triggerStatus.Error = ex33;
										loadingDescription = "Navigate failed";
										if (IsConnectionFailure(ex33))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex33.Message;
										}
									}
									break;
								case "toast":
								{
									try
									{
										// The toast's result is stored as the trigger's Result. A
										// failure is still reported by message and stops the
										// chain.
										triggerStatus.Result = await ShowToastAction(args, trigger, interfaceType);
									}
									catch (Exception ex)
									{
										log.warn("Error occured while downloading document", ex);
										loadingDescription = "Toast failed";
										if (IsConnectionFailure(ex))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex.Message;
										}
									}
									break;
								}
								case "prompt":
									try
									{
										await showPrompt(trigger, args);
									}
									catch (Exception ex2)
									{
										log.warn("Error occured while downloading document", ex2);
										loadingDescription = "Prompt failed";
										if (IsConnectionFailure(ex2))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex2.Message;
										}
									}
									break;
								case "confirm":
								{
									try
									{
										// The answer is stored as Result. The check after the
										// switch ends the chain when that Result equals false.
										triggerStatus.Result = await showConfirm(trigger, args);
									}
									catch (Exception ex16)
									{
										log.warn("Error occured while downloading document", ex16);
										loadingDescription = "Confirm failed";
										if (IsConnectionFailure(ex16))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex16.Message;
										}
									}
									break;
								}
								case "logout":
									if (navigating)
									{
										break;
									}
									try
									{
										navigating = true;
										await PerformLogoutAction(trigger, interfaceType);
									}
									catch (Exception ex30)
									{
										triggerStatus.Error = ex30;
										log.warn("Error occured while performing log out", ex30);
										loadingDescription = "Failed To Log Out";
										if (IsConnectionFailure(ex30))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex30.Message;
										}
									}
									finally
									{
										navigating = false;
									}
									break;
								case "close":
									try
									{
										// Errors from HandleChangedPage are shown under "Close
										// failed" and stop the chain.
										await HandleChangedPage(interfaceType);
									}
									catch (Exception ex34)
									{
										log.warn("Error occured while downloading document", ex34);
										loadingDescription = "Close failed";
										if (IsConnectionFailure(ex34))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex34.Message;
										}
									}
									break;
								case "downloadservice":
								{
									try
									{
										// The interpolation formats the literal 0, so the loader
										// first reads "0% downloaded". Each callback turns a 0–1
										// fraction into a rounded percent: 0.456 becomes
										// Math.Round(45.6) = 46, shown as "46% downloaded".
										Resolver.Resolve<IDialogs>().ShowLoader("Downloading...", $"{0}% downloaded", 0f);
										string filePath = await CurrentPageSelectedItemFilePath(delegate(float progress)
										{
											Device.BeginInvokeOnMainThread(delegate
											{
												Resolver.Resolve<IDialogs>().ShowLoader("Downloading...", $"{Math.Round(progress * 100f)}% downloaded", progress);
											});
										}, interfaceType, trigger);
										// Once the file path is returned, the loader switches to
										// an indeterminate "Opening document" while the document
										// viewer opens the file, and is then hidden.
										Resolver.Resolve<IDialogs>().ShowLoader("Please Wait", "Opening document", -1f);
										Resolver.Resolve<Data.IDocumentViewer>().OpenFile(filePath);
										Resolver.Resolve<IDialogs>().HideLoader();
									}
									catch (Exception ex31)
									{
										triggerStatus.Error = ex31;
										log.warn("Error occured while downloading document", ex31);
										loadingDescription = Strings.download_fail;
										if (IsConnectionFailure(ex31))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex31.Message;
										}
									}
									break;
								}
								case "callservice":
								{
									try
									{
										// This loader is not hidden inside the case. It stays up
										// until the longOperation block after the loop, or the
										// failure path, hides it.
										Resolver.Resolve<IDialogs>().ShowLoader("Please Wait", "Loading Data...", -1f);
										triggerStatus.Result = await CallServiceAction(args, trigger, interfaceType);
									}
									catch (Exception ex18)
									{
										triggerStatus.Error = ex18;
										log.warn("Error occured while calling the service", ex18);
										loadingDescription = "Call Service Failed";
										if (IsConnectionFailure(ex18))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex18.Message;
										}
									}
									break;
								}
								case "getdata":
								{
									try
									{
										// Any loader left over from an earlier trigger is hidden,
										// and progress is reported as 0.5 before the load and 1
										// after it. The catch also reports 1, so the app-level
										// indicator completes even when the load fails.
										Resolver.Resolve<IDialogs>().HideLoader();
										OnAppLevelProgressUpdate(null, 0.5f);
										triggerStatus.Result = await loadDataFromExternal(interfaceType, trigger, args, null);
										OnAppLevelProgressUpdate(null, 1f);
									}
									catch (Exception ex15)
									{
										OnAppLevelProgressUpdate(null, 1f);
										triggerStatus.Error = ex15;
										log.warn("Error occured while calling the service", ex15);
										loadingDescription = "Get Data Failed";
										if (IsConnectionFailure(ex15))
										{
											execResultException = Strings.no_connection;
										}
										else
										{
											execResultException = ex15.Message;
										}
									}
									break;
								}
								case "callnumber":
									try
									{
										// Called without await. Unlike the cases above, there is
										// no connection-failure mapping: the raw exception message
										// is shown.
										CallNumberAction(args, trigger, interfaceType);
									}
									catch (Exception ex8)
									{
										triggerStatus.Error = ex8;
										log.warn("Error occured while calling number", ex8);
										loadingDescription = "Call Number Failed";
										execResultException = ex8.Message;
									}
									break;
								case "textnumber":
									try
									{
										// Same handling as callnumber: called without await, and
										// the raw message is shown on failure.
										TextNumberAction(args, trigger, interfaceType);
									}
									catch (Exception ex35)
									{
										triggerStatus.Error = ex35;
										log.warn("Error occured while texting", ex35);
										loadingDescription = "Texting Failed";
										execResultException = ex35.Message;
									}
									break;
								case "sendemail":
									try
									{
										// Called directly; a thrown exception is shown with the
										// "Send Email To Contact Failed" title.
										EmailContactAction(args, trigger, interfaceType);
									}
									catch (Exception ex10)
									{
										triggerStatus.Error = ex10;
										log.warn("Error occured while sending email to contact", ex10);
										loadingDescription = "Send Email To Contact Failed";
										execResultException = ex10.Message;
									}
									break;
								case "savecontact":
									try
									{
										// Called directly; a thrown exception is shown with the
										// "Save Contact Failed" title.
										SaveContactAction(args, trigger, interfaceType);
									}
									catch (Exception ex26)
									{
										triggerStatus.Error = ex26;
										log.warn("Error occured while saving contact", ex26);
										loadingDescription = "Save Contact Failed";
										execResultException = ex26.Message;
									}
									break;
								case "uploadservice":
								{
									bool useBackup2 = false;
									try
									{
										// Success is confirmed with a prompt that is awaited, so
										// the chain waits until the user dismisses it.
										triggerStatus.Result = await UploadMMPFile(args, interfaceType, trigger);
										await Resolver.Resolve<IDialogs>().Prompt("Success", Strings.upload_success, "Ok");
									}
									catch (Exception ex20)
									{
										triggerStatus.Error = ex20;
										log.warn("Error occured while uploading document", ex20);
										loadingDescription = Strings.upload_fail;
										// A connection failure leaves execResultException null, so
										// the chain continues. The user only sees the warning that
										// the document was saved to the upload queue.
										if (IsConnectionFailure(ex20))
										{
											useBackup2 = true;
										}
										else
										{
											execResultException = ex20.Message;
										}
									}
									if (useBackup2)
									{
										Resolver.Resolve<IDialogs>().HideLoader();
										await UIUtils.ShowToastAsync("Error", "Please connect to the internet to upload document (Saved to upload queue)", ToastNotificationType.Warning, 3000);
									}
									break;
								}
								case "openapp":
									try
									{
										// Called without await; any thrown exception's message is
										// shown under "Opening App".
										OpenAppAction(args, trigger, interfaceType);
									}
									catch (Exception ex9)
									{
										triggerStatus.Error = ex9;
										log.warn("Unable to open app", ex9);
										loadingDescription = "Opening App";
										execResultException = ex9.Message;
									}
									break;
								case "createtask":
									try
									{
										// Called without await, so only exceptions thrown before
										// the method first yields reach this catch.
										createTaskWithProgress(trigger, args);
									}
									catch (Exception ex11)
									{
										triggerStatus.Error = ex11;
										log.warn("Unable to create task", ex11);
										loadingDescription = "Creating Task";
										execResultException = ex11.Message;
									}
									break;
								}
							}
							// A null execResultException means the trigger succeeded, or was
							// skipped by the navigating guard or a TaskDO check. The loop then
							// moves on to the next trigger.
							triggerStatus.Running = false;
							if (execResultException == null)
							{
								triggerStatus.Success = true;
								triggerStatus.Failed = false;
								// A confirm answered with its negative choice ends the chain there.
								if (text == "confirm" && false.Equals(triggerStatus.Result))
									break;
								continue;
							}
							// On failure the status keeps the message, any loader is hidden, and
							// an error toast shows for 5 seconds. The break ends the chain, so
							// later triggers never run.
							triggerStatus.Success = false;
							triggerStatus.Failed = true;
							triggerStatus.Message = execResultException;
							Resolver.Resolve<IDialogs>().HideLoader();
							await UIUtils.ShowToastAsync(loadingDescription, execResultException, ToastNotificationType.Error, 5000);
							break;
						}
					}
					// Reached both after the last trigger and after a break. The loader is hidden
					// and the button re-enabled once for the whole chain, not per trigger.
					if (longOperation)
					{
						Resolver.Resolve<IDialogs>().HideLoader();
						ToggleButton(args, true);
					}
				}
				catch (Exception ex3)
				{
					// Catches errors thrown outside the per-case try blocks, for example from
					// validation or from status handling. These are logged and shown as a generic
					// toast.
					log.error("Could not handle control action", ex3);
					UIUtils.ShowToast("Error", "Could not perform the specified action: " + ex3.Message, ToastNotificationType.Error, 2000);
				}
				finally
				{
					// The selected item is put back only when this call replaced it. The control
					// is released only when this call added it to handleQueue.
					if (replaceSelection && interfaceType != null)
					{
						interfaceType.Out.SelectedItem = selectedView;
					}
					if (addedToQueue)
					{
						handleQueue.Remove(args.UIControl);
					}
				}
			}
		}

        /// <summary>
        /// Raises OnProgressUpdate with the progress fraction, between 0 and 1, whenever there are
        /// subscribers.
        /// </summary>
        private void OnAppLevelProgressUpdate(string message, float progress)
        {
            if (OnProgressUpdate != null)
                OnProgressUpdate(this, new BraraTor.UI.Pages.Models.AppProgressUpdateEventArgs(progress));

        }

        /// <summary>
        /// Maps a lower-case trigger name to its localized loader message. Names not listed get
        /// string.Empty. submitlogin always gets null even though it has a case, which tells
        /// HandleControlAction to show no loader and leave the button enabled.
        /// </summary>
        private string GetTriggerName(string triggerName)
        {
            string text = string.Empty;
            switch (triggerName)
            {
                case "downloadservice":
                    text = Strings.loader_downloadservice;
                    break;
                case "emailpdf":
                    text = Strings.loader_emailpdf;
                    break;
                case "submitdata":
                    text = Strings.loader_submitdata;
                    break;
                case "submitlogin":
                    text = Strings.loader_submitlogin;
                    break;
                case "uploadservice":
                    text = Strings.loader_uploadservice;
                    break;
                case "getdata":
                    text = Strings.loader_getdata;
                    break;
                case "registeruser":
                    text = Strings.loader_register;
                    break;
                case "forgotpassword":
                    text = Strings.loader_forgotpassword;
                    break;
                case "changepassword":
                    text = Strings.loader_changepassword;
                    break;
                default:
                    break;
            }

            if (triggerName != "submitlogin")
                return text;
            else
                return null;
        }

		/// <summary>
		/// Checks every control on the page and every row of each repeater, passing each one's
		/// ControlDO by matching key. Returns null when nothing failed, otherwise one message. For
		/// example, required fields "Name" and "Email" failing build "Name, Email, ", which after
		/// trimming becomes "Please enter valid value(s) for : Name, Email ".
		/// </summary>
		public string ValidateControls(PageContext page){
			StringBuilder strbuilder = new StringBuilder ();
			foreach (KeyValuePair<string,View> control in page.Controls) {
				View view = control.Value;
				ControlDO controlDO = null;
				try{
				// First throws when no ControlDO has this key. The empty catch leaves controlDO
				// null, so only the required-field check applies.
				controlDO = page.ControlDOs.Where(p=>p.Key == control.Key).First().Value;
				}catch{
				}
				this.ValidateControl(view,strbuilder, controlDO, page);
			}
			// A repeated control's ControlDO is looked up in its own row's PageContext under the
			// repeater key. Rows are numbered from 1 in messages: the third row passes index 3.
			foreach (KeyValuePair<string,List<View>> repeater in page.RepeatedControls) {
				for (int i = 0; i < repeater.Value.Count; i++) {
					View view = repeater.Value [i];
					ControlDO controlDO = null;
					try{
					PageContext childPageContext = view.BindingContext as PageContext;
					if (childPageContext != null) {
						controlDO = childPageContext.ControlDOs.Where(p=>p.Key == repeater.Key).First().Value;
					}
					}catch{
					}
					this.ValidateControl (view, strbuilder, controlDO, page, i + 1);
				}
			}
			if (string.IsNullOrEmpty (strbuilder.ToString ())) {
				return null;
			} else {
				// Trailing spaces and then trailing commas are trimmed, so the separator after the
				// last title is dropped. Lines from rule failures end in a line break, which this
				// trim does not remove.
				return string.Format ("Please enter valid value(s) for : {0} ", strbuilder.ToString ().TrimEnd(' ').TrimEnd(','));
			}
		}

		/// <summary>
		/// Only views that are both editable and bindable, and not hidden by ShouldValidate, are
		/// checked. A failed required check appends the title and returns without running any
		/// rules. Otherwise each rule in controlDO.Validations is tried in turn, and every rule
		/// that fails appends its own line, so one control can add several.
		/// </summary>
		public void ValidateControl (View view, StringBuilder message, ControlDO controlDO, PageContext page, int controlIndex = -1) {
			if (view is IMiracleEditableControl && view is IMiracleBindableObject) {
				IMiracleEditableControl editable = (IMiracleEditableControl)view;
				
				if (ShouldValidate (view)) {
					if (editable.IsRequired && !editable.Validate()) {

						// Falls back to the ControlDO's Identifier when the control has no title.
						string controlTitle = string.IsNullOrEmpty (editable.Title) ? controlDO.Identifier : editable.Title;
                        // Long titles are cut to ValidationMessageLength characters. With a length
                        // of 10, "Customer Address" becomes "Customer A, ..." because the
                        // separator is appended before the dots.
                        if(controlTitle.Length > ValidationMessageLength) {
							message.Append(controlTitle.Substring(0,ValidationMessageLength)).Append(", ");
							message.Append("...");
						} else {
							message.Append(controlTitle).Append(", ");

						}
						// The row number is added after the separator. Row 2 of "Qty" gives "Qty,
						// 2".
						if (controlIndex > -1) {
							message.Append(" ").Append(controlIndex);
						}
						// Marks the control with "*" and a failed flag. Nothing in this method
						// clears these marks when a later check passes.
						editable.ValidationErrorIndicator = "*";
						editable.IsValidationFailed = true;
						return;
					} else {
						if (controlDO != null) {
							object currentValue = editable.GetValue();
							// A null value skips every rule. So do a missing ControlDO and a
							// ControlDO with no Validations.
							if (currentValue != null && controlDO.Validations != null) {
								foreach (ValidationDO validation in controlDO.Validations) {
									try {
										// A rule with an empty Value is skipped.
										if (!string.IsNullOrEmpty (validation.Value)) {
											bool hasValidationError = false;
											switch ((MMPServiceClient.ValidationType)validation.Type) {
											case MMPServiceClient.ValidationType.Length:
												// Compares the exact length as text. A 5-character
												// value passes a rule "5" but fails a rule "05".
												if (currentValue.ToString ().Length.ToString () != validation.Value) {
													hasValidationError = true;
												}
												break;
											case MMPServiceClient.ValidationType.Regex:
												if (!Regex.IsMatch (currentValue.ToString (), validation.Value)) {
													hasValidationError = true;
												}
												break;
											case MMPServiceClient.ValidationType.Range:
												// Value is "min,max" on the value's text length,
												// inclusive at both ends. With "3, 8", a length of 2
												// fails and a length of 8 passes. Any other number
												// of parts skips the check.
												string[] range = validation.Value.Split (new char[] { ',' });
												if (range != null && range.Count () == 2) {
													if (currentValue.ToString ().Length < Convert.ToInt32 (range[0].Trim()) || currentValue.ToString ().Length > Convert.ToInt32 (range[1].Trim())) {
														hasValidationError = true;
													}
												}
												break;
											case MMPServiceClient.ValidationType.MinLength:
												// A non-numeric limit makes Convert.ToInt32 throw.
												// The catch below logs it and the rule adds no
												// error.
												if (currentValue.ToString ().Length < Convert.ToInt32 (validation.Value)) {
													hasValidationError = true;
												}
												break;
											case MMPServiceClient.ValidationType.MaxLength:
												// Same rule shape as MinLength, failing when the
												// text is longer than the limit.
												if (currentValue.ToString ().Length > Convert.ToInt32 (validation.Value)) {
													hasValidationError = true;
												}
												break;
											case MMPServiceClient.ValidationType.Dependency:
												// Value holds another control's ID. The first page
												// control bound to that ID fails this rule while its
												// value is null. With no matching control, First
												// throws and the catch logs it instead.
												int controlID = Convert.ToInt32 (validation.Value);
												View dependencyView = page.Controls.Where (p => p.Value is IMiracleBindableObject && ((IMiracleBindableObject)p.Value).Control.ID == controlID).First ().Value;
												if (dependencyView is IMiracleEditableControl) {
													if (((IMiracleEditableControl)dependencyView).GetValue () == null) {
														hasValidationError = true;
													}
												}
												break;
											}
											
											// Rule failures use the form "Title 2 - ErrorMessage"
											// plus a line break, unlike the comma-separated
											// required-field entries.
											if (hasValidationError) {
												message.Append (editable.Title);
												if (controlIndex > -1) {
													message.Append (" ").Append (controlIndex);
												}
												message.Append (" - ").Append (validation.ErrorMessage);
                                                message.AppendLine("");
												editable.ValidationErrorIndicator = "*";
												editable.IsValidationFailed = true;
											}
										}
									} catch (Exception e) {
										// A rule that cannot be evaluated is logged with its type
										// and value and then skipped, so one bad rule does not
										// stop the others.
										log.warn("Error occured during validation. Control: " + editable.Title + ", ValidationType: " + validation.Type.ToString() + ", ValidationValue: " + validation.Value, e);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Walks up from the control through bindable parents. Validation is skipped as soon as one
		/// of them is neither visible nor flagged IsHidden, so a control with IsHidden set is still
		/// validated. The walk stops at the first parent that is not bindable.
		/// </summary>
		private bool ShouldValidate(Element element) {
			while(element != null && element is IMiracleBindableObject) {
				IMiracleBindableObject bindableObj = element as IMiracleBindableObject;
				if(!bindableObj.IsVisible && !bindableObj.IsHidden)
					return false;
				element = element.Parent;
			}
			return true;
		}

		/// <summary>
		/// Only a MiracleButton is enabled or disabled. Any other kind of control is left as it is.
		/// </summary>
		private void ToggleButton(ActionArgs actionArgs, bool bEnable){
			if (actionArgs.UIControl is MiracleButton) {
				((MiracleButton)actionArgs.UIControl).IsEnabled = bEnable;
			}
		}
	}
}

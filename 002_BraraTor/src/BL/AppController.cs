/*
 * Runs the actions attached to a button's trigger, and implements the login, account and
 * data-saving flows that those actions call. HandleControlAction disables the button and walks the
 * trigger's actions in order. It dispatches each action by its numeric type to a save, login,
 * register, profile, filter, chat or page-loading routine, then marks the args processed and
 * re-enables plain and image buttons. The login path reads the app choice from any AppSelection
 * control and may replace the shared metaData with the selected app's metadata before signing in
 * and storing the session. SaveDraft and SaveOrSubmitDataAction send page data through the shared
 * manager, fall back to local storage or alert the user on failure, and track analytics events
 * when the args request them.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using System.Threading.Tasks;
using BraraTor.UI;
using BraraTor.Data;
using BraraTor.MMPServiceClient;
using BraraTor.UI.Controls;
using XLabs.Ioc;
using XLabs.Serialization;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Utilities;
using BraraTor.Error;
using System.Text;
using BraraTor.Utilities.Converters;
using Plugin.Geolocator;
using System.Diagnostics;
using Miracle.Expressions;
using System.Reflection;
using BraraTor.Logging;
using System.Collections.Generic;

namespace BraraTor.BL
{
	public partial class AppController
	{

		/// <summary>
		/// Reads the trigger selected by args.TriggerID from the button's DO and runs its actions
		/// one after another, awaiting each before the next, so a Save completes before a following
		/// Back starts. An exception from any action is logged by the outer catch and ends the
		/// loop, so later actions in the trigger are skipped. The re-enable step at the end still
		/// runs.
		/// </summary>
		private async Task HandleControlAction(ActionArgs args)
		{
            // The control that raised the action is cast straight to ButtonControlDO outside the
            // try block, so another DO type throws out of this method rather than being logged.
            BraraTor.Data.DO.ButtonControlDO cDO = (BraraTor.Data.DO.ButtonControlDO)args.Control;
			BraraTor.Data.DO.TriggerDO jsonTrigger = cDO.Triggers [args.TriggerID];

			// Called with false before any action runs; the block after the loop sets IsEnabled
			// back to true only for image buttons and non-toggle buttons.
			ToggleButton (args, false);

			try
			{
				for (int i = 0; i < jsonTrigger.Actions.Count; i++) {
					BraraTor.Data.DO.ActionDO jsonAction = jsonTrigger.Actions [i];

					// ActionDO.Type holds the numeric ActionType value, so each case casts the
					// enum to int; types with no case here are passed over silently.
					switch (jsonAction.Type) {                
					    case (int)BraraTor.MMPServiceClient.ActionType.Save:  
                            // The control's binding context is cast directly to PageContext here,
                            // unlike the 'as' casts used by the account actions. After the save, a
                            // button hosted in a ContentView goes Back using this action's
                            // settings; any other button navigates with an empty target.
                            await this.SaveDraft(args, jsonTrigger, (BraraTor.Data.Bindings.PageContext)((View)args.UIControl).BindingContext);
                            if (args.UIControl.Parent is ContentView) {
                                await uiProcessor.Back(args, jsonAction);
                            } else {
                                await uiProcessor.Navigate(args.UIControl.Navigation, "");
                            }
					        break; 
					    case (int)BraraTor.MMPServiceClient.ActionType.Login: 
					        // Login, Register and ForgotPassword use 'as', so they receive null
					        // when the control's binding context is not a PageContext.
					        await this.LoginAction (args, jsonTrigger, ((View)args.UIControl).BindingContext as PageContext);
					        break; 

					    case (int)BraraTor.MMPServiceClient.ActionType.Register: 
					        await this.RegisterAction (args, jsonTrigger, ((View)args.UIControl).BindingContext as PageContext);
					        break; 

					    case (int)BraraTor.MMPServiceClient.ActionType.ForgotPassword: 
					        await this.ForgotPasswordAction (args, jsonTrigger, ((View)args.UIControl).BindingContext as PageContext);
					        break; 

					    case (int)BraraTor.MMPServiceClient.ActionType.Back: 
					        await uiProcessor.Back (args, jsonAction);
					        break;

					    case (int)BraraTor.MMPServiceClient.ActionType.ImagePreview: 
					        await uiProcessor.ShowImagePreview (args, jsonAction);
					        break; 

					    case (int)BraraTor.MMPServiceClient.ActionType.UpdateProfile: 
					        UpdateProfileAction (args, jsonTrigger, ((View)args.UIControl).BindingContext as PageContext);
					        break; 
                        case (int)BraraTor.MMPServiceClient.ActionType.FilterData: 
                            // The filter step gets both the action and its trigger, plus the
                            // control cast to View, and leaves all the filtering work to the UI
                            // processor.
                            await uiProcessor.ExecuteFilterData(args, jsonAction, jsonTrigger, (View)args.UIControl);
                            break; 
                        case (int)BraraTor.MMPServiceClient.ActionType.SubmitChat:
					        try {
                                // SendChat reports whether the message went out; only on true are
                                // the chat inputs cleared, the chat button state saved and the
                                // page re-navigated.
                                bool isChatSent = await manager.SendChat(args.UIControl.BindingContext as PageContext, AppController.Instance.metaData, (PageContext)args.UIControl.BindingContext);
                                if (isChatSent) {
                                    Clear(args.UIControl.BindingContext as PageContext);
                                    uiProcessor.SaveChatBtnEnableProperty(args.UIControl.BindingContext as PageContext);
                                    await uiProcessor.Navigate (args.UIControl.Navigation, "");
                                    // The event is tracked only when Analytics.IsEnabled has a
                                    // value that is true and an analytics Key is set; a null
                                    // IsEnabled counts as false.
                                    if((bool)(AppController.Instance.metaData.Settings.Analytics.IsEnabled.HasValue ? AppController.Instance.metaData.Settings.Analytics.IsEnabled : false) && !string.IsNullOrEmpty(AppController.Instance.metaData.Settings.Analytics.Key))
                                    {
                                        // The event name falls back to "SubmitCase" when scChat is
                                        // empty. The single attribute maps the binding context's
                                        // TopicName, read by reflection and turned into an empty
                                        // string when null, to the chat controller's current
                                        // topicType.
                                        TrackEvent(string.IsNullOrEmpty(AppController.Instance.metaData.Settings.Analytics.Event.scChat) ? "SubmitCase" : AppController.Instance.metaData.Settings.Analytics.Event.scChat, new Dictionary<string, string> { { args.UIControl.BindingContext.GetType().GetProperty("TopicName").GetValue(args.UIControl.BindingContext)!= null? args.UIControl.BindingContext.GetType().GetProperty("TopicName").GetValue(args.UIControl.BindingContext).ToString():"", ChatMessageController.Instance.topicType } });
                                    }

                                }
                            } catch(Exception evt) {
                                // On any send failure the downloadable notification is cancelled
                                // and an alert is shown on the main thread. The page's Navigation
                                // is reached by reflection through the binding context's Page
                                // property, so the context must expose a Page.
                                await Task.Run (() => {
                                    Device.BeginInvokeOnMainThread (async () => {
                                        DependencyService.Get<INotification>().CancelDownloadableNotification();
                                        await ((INavigation)((View)args.UIControl).BindingContext.GetType().GetProperty("Page").GetValue(((View)args.UIControl).BindingContext).GetType().GetProperty("Navigation").GetValue(((View)args.UIControl).BindingContext.GetType().GetProperty("Page").GetValue(((View)args.UIControl).BindingContext))).DisplayAlert("Sorry!! ", "Your message has not been sent, please try again.", "OK");
                                    });
                                });
                            }
                            break;                      
                        case (int)BraraTor.MMPServiceClient.ActionType.GuaranteeLoad: 
				            // GuaranteeLoad builds a new PageContext for the page named by
				            // jsonAction.PageID instead of reusing the current one. It loads that
				            // page definition from the local database and copies its dataset
				            // mappings and controls into the new context.
				            int index = 0;
				            PageContext pageContext = new BraraTor.Data.Bindings.PageContext (AppController.Instance.db);
				            BraraTor.Data.DO.PageDO inputPageDO = await pageContext.LoadFromDB (AppController.Instance.db, jsonAction.PageID);
					        pageContext.PageDO.DataSetMapping = inputPageDO.DataSetMapping;
					        pageContext.ControlDOs = inputPageDO.Controls;
					        UIComponentFactory factory = new UIComponentFactory ();
					         
						
					        // Each mapping's dataset description is fetched by DataSetID and
					        // registered under the mapping's source name with index 0, filling
					        // AssociatedEntitySetDO.
					        foreach (BraraTor.Data.DO.DataSetMappingDO mapping in pageContext.PageDO.DataSetMapping) {
					            EntityDO dataSetDO = await AppController.Instance.db.GetDataSetDescription (mapping.DataSetID);
					            pageContext.AssociateEntitySetDO (mapping.Source.Name, dataSetDO, 0);
					        }
					         
						
					        var dynmap = pageContext.AssociatedEntitySetDO;
					        DataSet dataSet = null;
					        // Server data is fetched only when at least one entity set was
					        // associated. FetchPageData receives the triggering control's
					        // PageContext, not the new one, and the returned DataSet is then
					        // parsed into the new context.
					        if (dynmap.Count > 0) {
					         
						
					            dataSet = await manager.FetchPageData (AppController.Instance.loggedInUser.UserName, AppController.Instance.loggedInUser.SessionKey, 
					                args.UIControl.BindingContext as PageContext, AppController.Instance.metaData);
					             
						
					            await pageContext.ParseAsync (dataSet);
					        }
					         
						
					        // For every control identifier that already has repeated instances,
					        // each instance is disposed and the list is emptied, so the rows built
					        // below do not add to earlier ones.
					        foreach (ControlDO control in pageContext.ControlDOs.Values) {
					             if (pageContext.RepeatedControls.ContainsKey (control.Identifier)) {
					                foreach (var item in pageContext.RepeatedControls[control.Identifier])
					                {
                                       item.Dispose();
					                }
					                pageContext.RepeatedControls[control.Identifier].Clear ();
					            }
					        }
					         
						
					        // For each table position the factory builds controls from the table
					        // at key index + 1, passing true, the position and a fixed 200.
					        for (index = 0; index < dataSet.Tables.Count; index++) {
					            await factory.LoadControlsAndAttachData (pageContext, args, dataSet.Tables [index + 1], true, index, 200);
					        }
					        // The triggering control is cast to InputLayout. If its binding
					        // context has an IsValid property, that property is set to true by
					        // reflection once the rows are loaded.
					        if(((InputLayout)args.UIControl).BindingContext.GetType().GetProperty("IsValid") != null){
                                ((InputLayout)args.UIControl).BindingContext.GetType().GetProperty("IsValid").SetValue(((InputLayout)args.UIControl).BindingContext, true);
                            }
					        break; 
               
                        // Repeats the GuaranteeLoad setup and reuses its local variables. The
                        // difference is that mappings are registered and rows loaded only when the
                        // page defines at least one dataset mapping; without mappings this case
                        // only disposes and clears existing repeated controls.
                        case (int)BraraTor.MMPServiceClient.ActionType.IntializeStackLayout: 
				            index = 0;
				            pageContext = new BraraTor.Data.Bindings.PageContext (AppController.Instance.db);
				            inputPageDO = await pageContext.LoadFromDB (AppController.Instance.db, jsonAction.PageID);
					        pageContext.PageDO.DataSetMapping = inputPageDO.DataSetMapping;
					        pageContext.ControlDOs = inputPageDO.Controls;
					        factory = new UIComponentFactory ();
					        dataSet = null;

					         
						
					        if (pageContext.PageDO.DataSetMapping.Count > 0) {
                                foreach (BraraTor.Data.DO.DataSetMappingDO mapping in pageContext.PageDO.DataSetMapping) {
                                    EntityDO dataSetDO = await AppController.Instance.db.GetDataSetDescription(mapping.DataSetID);
                                    pageContext.AssociateEntitySetDO(mapping.Source.Name, dataSetDO, 0);
                                }
                                dynmap = pageContext.AssociatedEntitySetDO;
                                if (dynmap.Count > 0){  
                                    // As in GuaranteeLoad, the fetch is keyed by the triggering
                                    // control's PageContext, and the result fills the freshly
                                    // loaded context.
                                    dataSet = await manager.FetchPageData(AppController.Instance.loggedInUser.UserName, AppController.Instance.loggedInUser.SessionKey, args.UIControl.BindingContext as PageContext, AppController.Instance.metaData);
                                    await pageContext.ParseAsync(dataSet);
                                }

                                foreach (ControlDO control in pageContext.ControlDOs.Values) {
                                    if (pageContext.RepeatedControls.ContainsKey(control.Identifier)) {
                                        foreach (var item in pageContext.RepeatedControls[control.Identifier])
                                            item.Dispose();
                                        pageContext.RepeatedControls[control.Identifier].Clear();
                                    }
                                }
							
                                // Rows are built per table in the same way as GuaranteeLoad, with
                                // the table taken at key index + 1.
                                for (index = 0; index < dataSet.Tables.Count; index++) {
                                    await factory.LoadControlsAndAttachData(pageContext, args, dataSet.Tables[index + 1], true, index, 200);
                                }

					        } else {
                                foreach (ControlDO control in pageContext.ControlDOs.Values) {
                                    if (pageContext.RepeatedControls.ContainsKey(control.Identifier)) {
                                        foreach (var item in pageContext.RepeatedControls[control.Identifier])
                                            item.Dispose();
                                        pageContext.RepeatedControls[control.Identifier].Clear();
                                    }
                                }
                            }
				            break; 
                    }
                }
            } catch (Exception e) {
                // Failures are logged and not rethrown, so the caller always sees the args marked
                // processed.
                log.error (e);
            }
            // Set whether every action ran or the loop stopped at the first failure.
            args.Processed = true;
            
			// Toggle-type MiracleButtons are left in whatever state the actions gave them; image
			// buttons and other MiracleButtons are enabled again.
			if (args.UIControl is BraraTor.UI.Controls.MiracleImageButton || (args.UIControl is BraraTor.UI.Controls.MiracleButton && ((BraraTor.UI.Controls.MiracleButton)args.UIControl).ButtonType != MiracleButtonType.Toggle)) {
                args.UIControl.IsEnabled = true;
                // Looked up by reflection because only some button types have an Indicator
                // property; when present, it is set to false.
                if (args.UIControl.GetType().GetProperty("Indicator") != null) {
                    args.UIControl.GetType().GetProperty("Indicator").SetValue(args.UIControl, false);
                }
            }
		}



		/// <summary>
		/// Submits the page's data to the server through manager.SubmitData, passing true as the
		/// final flag. On success it cleans the draft and refreshes the save button state. On
		/// failure it parses the context and inserts its items into the local database. If that
		/// insert also fails, it shows the trigger's first conditional action as a message.
		/// </summary>
		public async Task SaveDraft (ActionArgs args, TriggerDO trigger, PageContext context){
            log.info("Save Draft: SubmitData start");
			 // HwSLEntity is given the manager before the submission below.
			 HwSLEntity.InitProcessor(manager);
			PageContext entityContext = context;
			// When the page has a linked page, the data submitted comes from the linked page's
			// binding context. Draft cleanup, the button update and the local fallback still use
			// the original context.
			if(context != null && context.Page != null && context.Page.LinkedPage != null) {
				entityContext = context.Page.LinkedPage.BindingContext as PageContext;
			}
            log.info("Save Draft: EntityContext");
            log.info("Save Draft: " + AppController.Instance.loggedInUser.UserName + " - " + entityContext);
            var succeeded = await manager.SubmitData(AppController.Instance.loggedInUser.UserName, AppController.Instance.loggedInUser.SessionKey, 
                    entityContext, AppController.Instance.metaData, true);
            log.info("Save Draft: Data Submitted");
            if (succeeded) {
                log.info("Save Draft: data saved successfully");
				await AppController.Instance.db.CleanDraft (context);
				uiProcessor.SaveUpdateBtnEnableProperty (context);
                log.info("Save Draft: Process completed");
                // Log Custom Event from args
                if(args.LogEvent) {
                    // The event name defaults to "OnSave". Its attribute data comes from the
                    // metadata's analytics attribute with the same name, or null when none
                    // matches.
                    string eventName = string.IsNullOrEmpty(args.LogEventName) ? "OnSave" : args.LogEventName;
        			Data.DO.AttributeInfoDO atr = AppController.Instance.metaData.Settings.Analytics.Event.attributes.Find (T => T.name == eventName);
        			TrackEvent(eventName, atr != null ? atr.data : null);
                }
				return;
			}
			log.info("Save Draft: data saved failed and save the data locally");
			// ParseAsync with no argument fills the context's item controller before it is read.
			// ToDictionary keys the items by ID and throws if two items share one.
			await context.ParseAsync ();
			var inserted = await AppController.Instance.db.InsertEntities (context.DataSetItemController.GetAllItems ().Values.ToDictionary (e => e.ID));
			if (inserted) {
                log.info("Save Draft: Saved data locally successfully");
                await AppController.Instance.db.CleanDraft (context);
                log.info("Save Draft: Draft cleaned");
                if(args.LogEvent) {
                    string eventName = string.IsNullOrEmpty(args.LogEventName) ? "OnSave" : args.LogEventName;
                    Data.DO.AttributeInfoDO atr = AppController.Instance.metaData.Settings.Analytics.Event.attributes.Find (T => T.name == eventName);
                    TrackEvent(eventName, atr != null ? atr.data : null);
                }
				uiProcessor.SaveUpdateBtnEnableProperty (context);
			}
			else {
				log.info("Save Draft: Failed to saved the data locally");
				// Only the first conditional action is shown, so the trigger needs at least one
				// conditional action for this branch.
				ShowMessage (actionDO: trigger.ConditionalActions [0]);
                log.info("Save Draft: Process completed");
			}
		}







		/// <summary>
		/// Reads the credentials and finds any AppSelection choice, then scans the controls of
		/// every metadata page to decide whether to sign in with the current metadata or switch
		/// apps first. It returns true only when the scan itself started a login. The fallback
		/// login after the scan and the no-metadata case return false.
		/// </summary>
		private async Task<bool> LoginAction (ActionArgs actionArgs, TriggerDO trigger, PageContext context){
			string username = string.Empty; 
			string password = string.Empty;
            string appSelectionIdentifier = string.Empty;
			// The username and password come from tagged controls. A blank value shows a message
			// and returns before the button is disabled.
			AppController.GetUserNameAndPasswordByTag (context, out username, out password);
			if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password)) {
				ShowMessage(message: "Username/Password cannot be blank.");
				return false;
			}
			//Checking for AppSelection control
			if(context.ControlDOs.Count > 0) {
				foreach(BraraTor.Data.DO.ControlDO c in context.ControlDOs.Values) {
					switch ((ControlType)c.Type) {
					case ControlType.AppSelection:
                        if (context.Controls [c.Identifier].BindingContext is IMiracleBindableObject) {
                           appSelectionIdentifier = (context.Controls [c.Identifier].BindingContext as IMiracleBindableObject).Control.Identifier;
                        }
						break;
					}
				}
			}

			this.ToggleButton (actionArgs, false);

			// Without loaded metadata no login is attempted; the button is re-enabled and false is
			// returned.
			if (AppController.Instance.metaData != null) {

				foreach (PageDO page in AppController.Instance.metaData.Info.Pages) {
					foreach (ControlDO control in page.Controls.Values) {
						// With an identifier chosen, the first control visited whose Identifier
						// differs takes the else branch below and logs in with the current
						// metadata. With no identifier, every AppSelection control on every page
						// is examined in turn, and other control types fall through the switch.
						if (string.IsNullOrEmpty (appSelectionIdentifier) || control.Identifier.Equals (appSelectionIdentifier)) {
							switch ((ControlType)control.Type) {
							case ControlType.AppSelection:
								AppControlDO appControl = control as AppControlDO;
								AppInfoDO currentAppInfo = AppController.Instance.metaData.Info;
								// A matching org name, app name, major version and minor version
								// mean the selected app is the one already loaded, so login
								// proceeds without fetching metadata.
								if ((AppController.Instance.metaData.Info.OrgName == appControl.AppInfo.OrgName) && (AppController.Instance.metaData.Info.AppName == appControl.AppInfo.AppName) && (AppController.Instance.metaData.Info.AppMajorVersion == appControl.AppInfo.AppMajorVersion) && (AppController.Instance.metaData.Info.AppMinorVersion == appControl.AppInfo.AppMinorVersion)) {
									await this.LoginToApp (actionArgs, trigger, context);
									this.ToggleButton (actionArgs, true);
									return true;
								} else {
									//Fetch meta data
								    AppInfoDO selectedApp = new AppInfoDO ();
								    selectedApp.PartnerCode = appControl.AppInfo.PartnerCode;  
								    selectedApp.OrgName = appControl.AppInfo.OrgName;
									selectedApp.AppName = appControl.AppInfo.AppName;
									selectedApp.AppMajorVersion = appControl.AppInfo.AppMajorVersion;
								    selectedApp.AppMinorVersion = appControl.AppInfo.AppMinorVersion;
								    selectedApp.SaaSServer = appControl.AppInfo.SaaSServer;
                                    //ValidatePartnerCode
                                    if (await ValidatePartnerCode(selectedApp)) {
                                        AppController.Instance.metaData = null;
                                        AppController.Instance.metaData = await manager.FetchMetaData(AppController.Instance.GetAppID(), selectedApp);
                                        await this.LoginToApp(actionArgs, trigger, context);
                                        this.ToggleButton(actionArgs, true);
                                        return true;
                                    }
								}
							    break;
							}
						} else {
							await this.LoginToApp (actionArgs, trigger, context);
							this.ToggleButton (actionArgs, true);
							return true;
						}
					}
				}
			} else {
				this.ToggleButton (actionArgs, true);
				return false;
			}
			//End AppControl
			
			await this.LoginToApp (actionArgs, trigger, context);;
			this.ToggleButton (actionArgs, true);
			return false;
		}


		/// <summary>
		/// Requires a context and an IDP server in the current metadata; otherwise it shows an
		/// invalid-URL alert. On ResultCode 0 it stores the session, runs iOS location setup,
		/// navigates to trigger.Navigate and tries a location read for kiosk logging. A non-zero
		/// code ends the method with no alert or navigation, and a thrown error shows an
		/// invalid-credentials alert.
		/// </summary>
		private async Task LoginToApp (ActionArgs actionArgs, TriggerDO trigger, PageContext context) {
			if (context != null && !string.IsNullOrEmpty (this.metaData.Info.IDPServer)) {
				try {
					IResult result = await manager.Login (context, this.metaData);
					if (result.ResultCode == 0) {
						LoginUserInfo loggedUser = new LoginUserInfo ();
						// The username is read from the control keyed "txtUserName" cast to
						// MiracleEntry, and the session key is the result's Message.
						loggedUser.UserName = (context.Controls ["txtUserName"] as MiracleEntry).Text;
						loggedUser.SessionKey = result.Message;
						// Any user stored for this app id is cleared before the new one is saved.
						// loggedInUser is then reloaded from storage rather than taken from
						// loggedUser.
						AppController.Instance.ClearLoginUser (AppController.Instance.GetAppID());
						LoginUserInfo userInfo = AppController.Instance.SaveLoggedUser (loggedUser, AppController.Instance.GetAppID()); 
                        this.loggedInUser = await GetLoggedUser (AppController.Instance.GetAppID());

						if (CrossPlatformUtilities.isRunTimePlatform (Platform.iOS)) {
                            if(AppController.Instance.metaData.Info.IsUnifiedApp) {
                                // Starting values: dataCollection is true unless the location
                                // TrackingType is "intime", extendRepOverlay stays true, and the
                                // other three flags are overwritten from the keychain below.
                                bool bgTaskStatus = true, appTraking = true, mileageTracking = true, mileageWithOverLay = true, extendRepOverlay = true, dataCollection = (AppController.Instance.metaData.Settings.Location.TrackingType != "intime");
                                string loggedInUser = userInfo.UserName;
                                bool biometricAuthenter = false;
                                if(AppController.Instance.metaData.Settings.BiometricAuthentication != null && AppController.Instance.metaData.Settings.BiometricAuthentication.IsEnabled.HasValue) {
                                    biometricAuthenter = AppController.Instance.metaData.Settings.BiometricAuthentication.IsEnabled.Value;
                                }
                                
                                var keychain = DependencyService.Get<IKeychainManager>();
                                bgTaskStatus = keychain.GetValueForKey("IsBgTaskStarted", KeychainManager.ServiceId);
                                appTraking = keychain.GetValueForKey("IsAppTracking", KeychainManager.ServiceId);
                                mileageTracking = keychain.GetValueForKey("IsMileageTracking", KeychainManager.ServiceId);
                                mileageWithOverLay = keychain.GetValueForKey("IsMileageTrackingWithOverLay", KeychainManager.ServiceId);
                                
                                // The app id from before any change is kept for the completion
                                // callback, which sends the enter/exit pulse for that id.
                                // Geofences are cleared for the id computed from the current
                                // metadata.
                                string currentAppId = AppController.Instance.appID.ToString();
                                int newAppId = AppController.Instance.GetAppID(metaData);
                                if (AppController.Instance.metaData != null && AppController.Instance.metaData.Info != null && !AppController.Instance.metaData.Info.IsUnifiedApp)
                                    AppController.Instance.appID = newAppId;
                                
                                await UIPageAction.ClearGeofence(newAppId);

                                // The positional flags go to SendLocation in this exact order.
                                // After it finishes, the callback sends an enter/exit pulse with
                                // the previous app id and empty text.
                                AppController.Instance.manager.SendLocation(loggedInUser,
                                                                            false,
                                                                            appTraking,
                                                                            false,
                                                                            true,
                                                                            bgTaskStatus,
                                                                            mileageTracking,
                                                                            mileageWithOverLay,
                                                                            extendRepOverlay,
                                                                            dataCollection,
                                                                            biometricAuthenter: biometricAuthenter,
                                                                            instanceMetaData: this.metaData,
                                                                            appId: newAppId,
                                                                            onCompletion: async () => {
                                                                                // Update app entries on Keychain
                                                                                await AppController.Instance.manager.PerformAppEnterExitPulse(this.metaData, currentAppId, false, false, false, String.Empty);
                                                                            }
                                                                            );
                            } else {
                                // iOS apps that are not unified only refresh location sending for
                                // the updated app.
                                AppController.Instance.manager.SendLocationOnUpdateApp();
                            }
						}                        

						// Task.Run only queues the BeginInvokeOnMainThread call, so this await
						// finishes before the navigation itself has run.
						await Task.Run (() => {
							Device.BeginInvokeOnMainThread (async () => {
								ChatMessageController.Instance.userName = (context.Controls ["txtUserName"] as MiracleEntry).Text;
								await uiProcessor.Navigate (context.Page.Navigation, trigger.Navigate != null ? trigger.Navigate : "");
							});
						});

						// The catch below discards any error from the location lookup or logging
						// without logging it, so the finished login is unaffected.
						try {
							string latitude = null, longitude = null;
							var locator = CrossGeolocator.Current;

							await Task.Run (async () => {                     
								// iOS reads the position through the platform utility's callback;
								// other platforms use CrossGeolocator with a 10000 ms timeout.
								if(CrossPlatformUtilities.isRunTimePlatform(Platform.iOS)) {
									IIOSUtilities iosObj = DependencyService.Get<IIOSUtilities>();
									await iosObj.GetCurrentLocation((lat, lon) =>
									{
										latitude = lat;
										longitude = lon;
									});
								} else {
									var position = await locator.GetPositionAsync(timeoutMilliseconds: 10000);
									latitude = position.Latitude.ToString();
									longitude = position.Longitude.ToString();
								}

							});

							// The kiosk entry is written only when both coordinates are present
							// and neither is "0", and the metadata's Offline settings enable
							// LogKioskLogin.
							if(!string.IsNullOrEmpty(latitude) && !string.IsNullOrEmpty(longitude) && latitude != "0" && longitude != "0" && (AppController.Instance.metaData != null && AppController.Instance.metaData.Offline != null && AppController.Instance.metaData.Offline.LogKioskLogin)) {
								Logger kioskLogger = new Logger(new ExceptionConsoleLogger());
								kioskLogger.debug(string.Format("App Login (Kiosk) with UserName : {0} - Latitude : {1} - Longitude : {2} - Device Id : {3} - Time: {4}", 
								                                AppController.Instance.loggedInUser.UserName, latitude, longitude, context.DeviceID,
								                                DateTime.Now));
							}      

						} catch (Exception e) {
						}
					} 
				} catch (Exception e) {
					log.error (e);
					Device.BeginInvokeOnMainThread (async () => {
						DependencyService.Get<INotification> ().CancelDownloadableNotification ();
						await context.Page.Navigation.DisplayAlert ("Sorry!! ", "Invalid Username/Password, please try again.", "OK");
					});
					// Returns right after scheduling the alert, so the caller continues while it
					// is still showing.
					return;
				}
			} else {
				await Task.Run (() => {
					Device.BeginInvokeOnMainThread (async () => {
						DependencyService.Get<INotification> ().CancelDownloadableNotification ();
						await context.Page.Navigation.DisplayAlert ("Oops!! ", "Invalid APP URL, unable connect to the server, please try again.", "OK");
					});
				});
			}       
		}

		/// <summary>
		/// Reads the username, password and email from tagged controls and sends them with
		/// loggedInUser. It returns the current loggedInUser on ResultCode 0 and null otherwise.
		/// Only an exception shows an alert, and the finally block re-enables the button on every
		/// path.
		/// </summary>
		private async Task<LoginUserInfo> UpdateProfileAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
		{
			string username, password, email;
			GetUsernameAndPasswordAndEmailByTagName (context, out username, out password, out email);
			this.ToggleButton (actionArgs, false);
			try {
				IResult result = await manager.UpdateProfile (loggedInUser, username, password, email);
				if (result.ResultCode == 0) {
					return this.loggedInUser;
				}
			} catch (Exception e) {
				log.error (e);
				Device.BeginInvokeOnMainThread (async () => {
					await context.Page.Navigation.DisplayAlert ("Sorry!! ", "Please try again.", "OK");
				});
			} finally {
				this.ToggleButton (actionArgs, true);
			}
			return null;
		}

		/// <summary>
		/// Registers the entered username, password and email against the metadata's IDP server. On
		/// a non-zero code it first navigates to the page and URL of actionArgs.NavigateControl,
		/// which must be set, and then shows an alert. The result is returned either way, and this
		/// method does not toggle the button.
		/// </summary>
		private async Task<ConnectorRegistrationResult> RegisterAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
		{
			string username, password, email;
			GetUsernameAndPasswordAndEmailByTagName (context, out username, out password, out email);

			ConnectorRegistrationResult result = await manager.Register (username, password, email, this.metaData.Info.IDPServer);
			if (result.ResultCode == 0) {
				return result;
			} else {
				UIProcessor processor = new UIProcessor ();                 
				await processor.Navigate (actionArgs.UIControl.Navigation, actionArgs.NavigateControl.PageName, actionArgs.NavigateControl.URL);                 
				Device.BeginInvokeOnMainThread (async () => {
					await context.Page.Navigation.DisplayAlert ("Sorry!! ", "Invalid Username/Password, please try again.", "OK");
				});
			}
			return result;
		}

		/// <summary>
		/// The new and confirm values are compared before the button is disabled, so a mismatch
		/// returns false with the button untouched. ResultCode -2 returns false without an alert,
		/// any other non-zero code shows one, and the finally block re-enables the button.
		/// </summary>
		private async Task<bool> ChangePasswordAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
		{
			string oldPassword, newPassword, confirmPassword;
			GetOldNewAndConfirmPasswordByTagName (context, out oldPassword, out newPassword, out confirmPassword);
			if (newPassword != confirmPassword) {
				Device.BeginInvokeOnMainThread (async () => {
					await context.Page.Navigation.DisplayAlert ("Error", "New password and Confirm password does not match.", "OK");
				});
				return false;
			}

			this.ToggleButton (actionArgs, false);
			try {
				IResult result = await manager.ChangePassword (loggedInUser);
				if (result.ResultCode == 0) {
					return true;
				} else {
					if (result.ResultCode == -2) {
						return false;
					}
					await Task.Run (() => {
						Device.BeginInvokeOnMainThread (async () => {
							await context.Page.Navigation.DisplayAlert ("Sorry!! ", "Please try again.", "OK");
						});
					});
				}
			} catch (Exception e) {
				log.error (e);
				await Task.Run (() => {
					Device.BeginInvokeOnMainThread (async () => {
						await context.Page.Navigation.DisplayAlert ("Sorry!! ", "Please try again.", "OK");
					});
				});
			} finally {
				this.ToggleButton (actionArgs, true);
			}
			return false;
		}

		/// <summary>
		/// Requests a password reset for the entered username on the IDP server. A non-zero code
		/// still returns the result after the alert is queued, and null is returned only when the
		/// call throws.
		/// </summary>
		private async Task<ConnectorForgotPasswordResult> ForgotPasswordAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
		{
			string username, password, email;
			GetUsernameAndPasswordAndEmailByTagName (context, out username, out password, out email);

			this.ToggleButton (actionArgs, false);
			try {
				ConnectorForgotPasswordResult result = await manager.ForgotPassword (username, this.metaData.Info.IDPServer);                
				if (result.ResultCode == 0) {
					return result;
				} else {
					await Task.Run (() => {
						Device.BeginInvokeOnMainThread (async () => {
							await context.Page.Navigation.DisplayAlert ("Sorry!! ", "Please try again.", "OK");
						});
					});
				}
				return result;
			} catch (Exception e) {
				log.error (e);
				await Task.Run (() => {
					Device.BeginInvokeOnMainThread (async () => {
						await context.Page.Navigation.DisplayAlert ("Sorry!! ", "Please try again.", "OK");
					});
				});
			} finally {
				this.ToggleButton (actionArgs, true);
			}
			return null;
		}

		/// <summary>
		/// Sets submittingData and resets the chat controller's flags, then takes one of two paths.
		/// With submitLater it submits with progress reporting and retainSubmission, and alerts on
		/// failure. Otherwise it submits, re-enables the button, tracks the event and navigates. It
		/// returns true only when an immediate submission succeeded and the trigger has a Navigate
		/// target or FallbackLabel.
		/// </summary>
		public async Task<bool> SaveOrSubmitDataAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context, bool saveAsDraft = false, bool submitLater = false, Action<string, float> OnProgressUpdate = null, bool retainSubmission = false)
		{
            
			this.ToggleButton (actionArgs, false);
			submittingData = true;
            HwSLEntity.InitProcessor(manager);
            try
            {
                // IsCallCenterCase is reset to false and copied from the chat controller's current
                // context only when one exists.
                ChatMessageController.Instance.RefreshOnSubmitSaveEvents();
                ChatMessageController.Instance.showAllCases = false;
                ChatMessageController.Instance.IsCallCenterCase = false;
                if (ChatMessageController.Instance.CurrentContext != null)
                    ChatMessageController.Instance.IsCallCenterCase = ChatMessageController.Instance.CurrentContext.IsCallCenterCase;
                
                if (submitLater)
                {
                    // This path passes saveAsDraft, two false flags, the progress callback and
                    // retainSubmission. On failure only an alert is queued, and the button is not
                    // re-enabled here.
                    if (!await this.manager.SubmitData(loggedInUser.UserName, loggedInUser.SessionKey, context, metaData, saveAsDraft, false, false, OnProgressUpdate, retainSubmission))
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            DependencyService.Get<INotification>().CancelDownloadableNotification();
                            await context.Page.Navigation.DisplayAlert("Sorry!! ", "Please try again.", "OK");
                        });
                }
                else
                {
                    bool isSubmitted = false;
                    // The immediate path submits without a progress callback and re-enables the
                    // button right after, whatever the outcome.
                    isSubmitted = await this.manager.SubmitData(loggedInUser.UserName, loggedInUser.SessionKey, context, metaData, saveAsDraft, false, false);
                    this.ToggleButton(actionArgs, true);
                    //event generation from metadata
                 
                    if (isSubmitted)
                    {
                        if (actionArgs.LogEvent)
                        {
                            // The event name defaults to "OnSubmit", with attribute data taken
                            // from the metadata attribute of the same name, or null.
                            string eventName = string.IsNullOrEmpty(actionArgs.LogEventName) ? "OnSubmit" : actionArgs.LogEventName;
                                Data.DO.AttributeInfoDO atr = AppController.Instance.metaData.Settings.Analytics.Event.attributes.Find(T => T.name == eventName);
                            TrackEvent(eventName, atr != null ? atr.data : null);
                        }
                        UIProcessor uiProcessor = new UIProcessor();
                        // trigger.Navigate takes precedence. Otherwise a FallbackLabel is looked
                        // up by identifier, and its control's parent, treated as an
                        // INavigatableLayout, receives ActionTransform.
                        if (trigger != null && !string.IsNullOrEmpty(trigger.Navigate))
                        {
                            await uiProcessor.Navigate(actionArgs.UIControl.Navigation, trigger.Navigate);
                            return isSubmitted;
                            
                        }
                        else if (trigger != null && !string.IsNullOrEmpty(trigger.FallbackLabel))
                        {
                            if (context != null)
                            {
                                var lblControl = context.GetControlByIdentifier(trigger.FallbackLabel);
                                if (lblControl != null && lblControl.Control != null && lblControl.Control.Control != null && lblControl.Control.Control.Parent != null)
                                    uiProcessor.ActionTransform(actionArgs.UIControl, lblControl.Control.Control.Parent as INavigatableLayout, trigger);
                            }
                            return isSubmitted;
                        }
                        // A successful submission whose trigger has neither a Navigate target nor
                        // a FallbackLabel ends up returning false.
                        isSubmitted = false;
                    }
                }
            }
            catch (Exception exc)
            {
                // In the catch, only a draft save re-enables the button here. submittingData is
                // cleared inside the queued main-thread callback, after the alert is shown.
                if (saveAsDraft)
                    this.ToggleButton(actionArgs, true);
                
                log.error(exc);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    DependencyService.Get<INotification>().CancelDownloadableNotification();
                    await context.Page.Navigation.DisplayAlert("Sorry!! ", "An error occured while submitting the data. Please load the default page and try again.", "OK");
                    submittingData = false;
                });
                return false;
            }
            // Reached by the submit-later path and by immediate submissions that fail or have no
            // navigation target.
            submittingData = false;
			return false;
		}

	}
}

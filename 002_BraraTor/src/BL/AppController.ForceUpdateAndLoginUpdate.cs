/*
 * Runs a forced update for a signed-in user. Pending data is submitted first; then, depending on
 * the flag, the saved login is replayed against the server, the page metadata is downloaded, or
 * both. A success toast follows and the app is relaunched as the main page. Failures are shown on
 * the update page with a retry action when one is given. UpdateLogin replays the saved login in
 * the background and reports through its fail and success callbacks on the UI scheduler, so
 * callers carry on from those callbacks and not from its return.
 */
using BraraTor.Config;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Data.DO.Enums;
using BraraTor.Data.DO.Utils;
using BraraTor.Error;
using BraraTor.Transport;
using BraraTor.MMPServiceClient;
using BraraTor.Localization;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;
using Action = System.Action;
using XLabs.Ioc;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Pages;
using BraraTor.UI.Utils;
using BraraTor.Logging;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace BraraTor.BL {
    public partial class AppController {
        public async Task<SyncEntityStatus> PerformForceUpdateProcess ( ForceUpdateFlags forceUpdateFlags , Action<float , string> UpdateProgress , ForceUpdatePage updatePage , Action retryaction )
        {
            SyncEntityStatus syncEntityStatus = new SyncEntityStatus ();
            // Anonymous users skip all submission and update work and get an empty status back;
            // the page-open flag is left unchanged for them.
            if ( loggedInUser.IsAnonymous == false ) {
                string errorMessage = "";

                try {
                    // The update steps run in a continuation, so they start only once submission
                    // has finished, whether it succeeded or faulted.
                    await SubmitPendingDOs ( null , -1 , false , UpdateProgress , true ).ContinueWith ( async t => {
                        try {
                            // Reading Result rethrows a submission failure as an
                            // AggregateException, which lands in the catch below and skips every
                            // update branch.
                            syncEntityStatus = t.Result;

                            switch ( forceUpdateFlags ) {
                                case ForceUpdateFlags.LoginRequired:
                                    // If UpdateLogin throws, for example NotConnectedException
                                    // when the server is unreachable, the catch below shows the
                                    // retry; a login failure reported later logs the user out
                                    // instead.
                                    UpdateLogin ( UpdateProgress , exception => Device.BeginInvokeOnMainThread ( async () => {
                                        await Logout ( true );
                                    } ) , ( success , userInfo ) => Device.BeginInvokeOnMainThread ( async () => {
                                        await UIUtils.ShowToastAsync ( "Update" , "Force login completed" , Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Success , 2000 );
                                        Page page = await LaunchApp ( false , false , true );
                                        SetMainPage ( page );
                                    } ) );
                                    break;

                                case ForceUpdateFlags.AppMetadataUpdateRequired:
                                    // The continuation runs whether the metadata update succeeds or
                                    // faults, so the success toast and relaunch follow in both
                                    // cases.
                                    await DownloadPageList ( appCode , metaData , true , UpdateProgress ).ContinueWith ( a => Device.BeginInvokeOnMainThread ( async () => {
                                        UpdatePagesStatus ( metaData );
                                        // The timestamp is stored only after the page statuses
                                        // have been refreshed from the downloaded metadata.
                                        LocalConfig.Current.ForcePageUpdateTimestamp = DateTime.Now;
                                        await UIUtils.ShowToastAsync ( "Update" , "Force app update completed" , Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Success , 2000 );
                                        Page page = await LaunchApp ( false , false , true );
                                        SetMainPage ( page );
                                    } ) );
                                    break;

                                case ForceUpdateFlags.AppandLoginMetadataUpdateRequired:
                                    // UpdateLogin runs after the download whatever its outcome; an
                                    // exception it throws faults this awaited continuation and
                                    // reaches the catch below. A failed login here logs out with
                                    // false, unlike the LoginRequired branch.
                                    await DownloadPageList ( appCode , metaData , true , UpdateProgress ).ContinueWith ( a => UpdateLogin ( UpdateProgress , async exception => {
                                        await Logout ( false );
                                    } , ( success , userInfo ) => Device.BeginInvokeOnMainThread ( async () => {
                                        await UIUtils.ShowToastAsync ( "Update" , "Force app update and login completed" , Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Success , 2000 );
                                        Page page = await LaunchApp ( false , false , true );
                                        SetMainPage ( page );
                                    } ) ) );
                                    break;
                            }
                        } catch ( System.Exception exception ) {
                            errorMessage = exception.Message;
                            if ( exception.InnerException != null ) {
                                // Failures read through Result arrive wrapped in
                                // AggregateException, so the inner message is the one shown when
                                // present.
                                errorMessage = exception.InnerException.Message;
                            }
                            if ( retryaction != null ) {
                                updatePage.ShowRetry ( errorMessage , retryaction );
                            }
                        }
                    } );
                } catch ( System.Exception exception ) {
                    // Here the top-level message is shown without unwrapping.
                    errorMessage = exception.Message;
                    if ( retryaction != null ) {
                        updatePage.ShowRetry ( errorMessage , retryaction );
                    }
                }

                // Reset on every non-anonymous path, whether or not a retry was offered.
                isForceUpdatePageOpen = false;
            }

            return syncEntityStatus;
        }

        public void UpdateLogin(Action<float, string> progressUpdate, Action<Exception> FailHandler, Action<bool, MMPServiceClient.LoginUserInfo> SuccessHandler)
        {
            // There is nothing to replay for anonymous or logged-out users, so success is reported
            // at once, synchronously and with no user info.
            if (LoggedInUser.IsAnonymous || !loggedInUser.IsLoggedIn)
            {
                SuccessHandler(true, null);
                return;
            }
            if (Reachability.IsServerReachable())
            {
                ServiceClientProxy client;
                try
                {
                    client = GetServiceClient();

                    // The saved login source is stored as XML and replayed as the login request.
                    ConnectorSubmitDataSource loginData = DOUtils.DeserializeXML<ConnectorSubmitDataSource>(loggedInUser.LoginSrc);
                    MMPServiceClient.LoginUserInfo userInfo = null;
                    // The login is not awaited: UpdateLogin returns before it finishes, and the
                    // result comes only through the handlers.
                    Task.Run(async () =>
                    {
                        try
                        {
                            userInfo = await client.LoginAsync(loginData);
                        }
                        catch (Exception ex)
                        {
                            // Wrapping gives FailHandler a localized authentication error,
                            // whatever the client threw.
                            throw new AuthenticationException(Strings.authentication_error, ex);
                        }
                    })
                        .ContinueWith((task) =>
                        {
                            // task.Exception is an AggregateException whose inner exception is the
                            // AuthenticationException thrown above; both handlers run on
                            // uiTaskScheduler.
                            if (task.IsFaulted)
                            {
                                FailHandler(task.Exception.InnerException);
                            }
                            else
                            {
                                // userInfo was set by the background lambda before the task
                                // completed, so this closure sees the login result.
                                SuccessHandler(true, userInfo);
                            }
                        }, uiTaskScheduler);
                }
                catch (Exception ex)
                {
                    // Errors from creating the client or parsing the saved login are reported the
                    // same way, but synchronously and before any network call.
                    FailHandler(new AuthenticationException(Strings.authentication_error, ex));
                }
            }
            else
            {
                // An unreachable server is thrown to the caller rather than passed to FailHandler.
                throw new NotConnectedException("You must be connected to the internet in order to update your profile");
            }
        }
    }
}

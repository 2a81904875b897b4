/*
 * Builds a page that lets the user choose how to settle one pending submission that failed to
 * sync: overwrite the server copy, discard it into draft, or leave it and ask for support help.
 * The constructor reads the submission to show its status, title and the last user who changed the
 * server data, then builds three mutually exclusive switches and a Proceed button. Proceed checks
 * which switch is on and raises the matching event with the submission, after setting flags on it
 * that the subscriber can read. After a successful overwrite or discard the page pops itself and
 * then calls the shared action callback. Two static helpers map the submission's sync state to a
 * status word and an icon, using the same branch order.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Toasts.Forms.Plugin.Abstractions;
using XLabs.Ioc;
using BraraTor.BL;
using BraraTor.UI.Controls;
using BraraTor.UI.Utils;
using BraraTor.Transport;
using BraraTor.Data.DO;
using BraraTor.UI.Pages.Base;
using XLabs.Forms.Controls;
using BraraTor;

namespace BraraTor.UI.Pages
{
    public class ResolveProblemPage : MiracleContentPage
    {
        /// <summary>
        /// Shown as a 4000 ms warning toast by both the overwrite and discard branches when the
        /// server can't be reached, before any confirmation dialog opens.
        /// </summary>
        const string INTERNET_CONNECTION = "Unable to process request. Please check your internet connection and try again.";

        public string loginToken = "";

        /// <summary>
        /// Callback run right after the page is popped on a successful overwrite or discard; the
        /// page only invokes it and never assigns it.
        /// </summary>
        public Action action;
        /// <summary>
        /// Raised by Proceed when the overwrite switch is on, after ForceSubmit is set to true; the
        /// handler is awaited, so the loader stays up until it finishes.
        /// </summary>
        public  event PendingQueueOptionHandler OnSubmitPendingDO;
        /// <summary>
        /// Raised by Proceed when the discard switch is on, after IsReloadEntity and SendInDraft
        /// are set to true.
        /// </summary>
        public  event PendingQueueOptionHandler OnCancelPendingDO;
        /// <summary>
        /// Raised by Proceed when the do-nothing switch is on; no reachability check, confirmation,
        /// loader or navigation surrounds it, so the page stays open afterwards.
        /// </summary>
        public  event PendingQueueOptionHandler OnSubmitSupportTicketDO;

        /// <summary>
        /// Builds the whole page from pendingDO in one pass; the submission is captured by the
        /// Proceed handler and is the same object the events receive.
        /// </summary>
        public ResolveProblemPage(PendingSubmissionDO pendingDO)
        {
            // Default Color of items
            Color colorTitle = T.AccentColor;
            Color colorNormalText = T.NormalTextColor;
            Color colorDarkText = T.DarkTextColor;
            Color colorLightText = T.LightTextColor;
            string fontRegular = T.DefaultFontName;
            string fontbold = T.DefaultBoldFontName;
            string tryingToSyncingUserName = "";

            // Get LastModified User
            if (pendingDO.errorDetail != null && pendingDO.errorDetail.Count > 0)
            {
                // Key matching is case-insensitive through ToLower on both checks, so
                // "LastModifiedUser" and "lastmodifieduser" both match; with no match the name
                // stays empty and the overwrite note falls back to its generic text.
                if (pendingDO.errorDetail.Keys.Any(f => f.ToLower() == "lastmodifieduser"))
                {
                    var keyValue = pendingDO.errorDetail.FirstOrDefault(f => f.Key.ToLower() == "lastmodifieduser");
                    // Convert.ToString turns whatever object the entry holds into text for the
                    // note below.
                    tryingToSyncingUserName = Convert.ToString(keyValue.Value);
                }
            }

            #region Fragment 1 - Submission Info
            // Icon and status label come from the two static helpers at the end of the class,
            // which test Synced, HasFatalError and FatalRetryCount in the same order, so text and
            // image always agree.
            var imgStatus = new Image
            {
                WidthRequest = 36,
                HeightRequest = 36,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = GetPendingDOStatusImage(pendingDO)
            };

            var lblStatus = new MiracleLabel
            {
                Font = FontManager.FontByDevice(10, fontbold),
                TextColor = colorDarkText,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = GetPendingDOStatus(pendingDO)
            };


            
            var stackStatus = new StackLayout
            {
                Padding = new Thickness(10, 10, 5, 5),
                Orientation = StackOrientation.Horizontal,
                Children = { imgStatus, lblStatus }
            };


            // Info Labels
            var lblTitle = new MiracleLabel
            {
                Text = pendingDO.PageTitle + (pendingDO.PartialSubmission ? " [Partial]" : ""),
                Font = FontManager.FontByDevice(14, fontbold),
                TextColor = colorTitle,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

            var stackTitle = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children = { lblTitle }
            };

            var stackinfo = new MiracleStackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(5),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                Spacing = 2,
                Children = { stackStatus, stackTitle }
            };
            #endregion

            #region Fragment 2 - Overwrite Data On Server

            var switchOverwrite = new MiracleSwitch
            {
                Title = "Overwrite data on the server",
                StyleId = "switchOverwriteId",
                AutomationId = "switchOverwriteId"
            };

            var lblOverWrite = new MiracleLabel
            {
                Text = "Overwrite data on the server",
                Font = FontManager.FontByDevice(14, fontbold),
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                FontAttributes = FontAttributes.Bold
            };
            // With a name found in the error details the note reads "(<name> changes on server
            // will be lost)"; with a null, empty or whitespace name it reads "Changes on server
            // will be lost".
            var lblOverWriteNote = new MiracleLabel
            {
                Text = (String.IsNullOrWhiteSpace(tryingToSyncingUserName)) ? "Changes on server will be lost" : string.Format("({0} changes on server will be lost)", tryingToSyncingUserName),
                Font = FontManager.FontByDevice(10, fontbold),
                TextColor = colorNormalText,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
            };
            var stackOverWriteInfo = new MiracleStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Children = { lblOverWrite, lblOverWriteNote }
            };

            var stackOverWrite = new MiracleStackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10,
                Padding = new Thickness(5),
                Children = { switchOverwrite, stackOverWriteInfo }
            };
            #endregion

            #region Fragment 3 - Discard and Fetch Latest Data

            var switchFetch = new MiracleSwitch
            {
                Title = "Discard this submission",
                StyleId = "switchDiscardId",
                AutomationId = "switchDiscardId"
            };
            var lblFetchLatest = new MiracleLabel
            {
                Text = "Discard this submission",
                Font = FontManager.FontByDevice(14, fontbold),
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
            };
            var lblFetchLatestNote = new MiracleLabel
            {
                Text = "(This submission will be lost and a copy of it will be saved in draft)",
                Font = FontManager.FontByDevice(10, fontbold),
                TextColor = colorNormalText,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
            };
            var stackFetchLatest = new MiracleStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Children = { lblFetchLatest, lblFetchLatestNote }
            };

            var stackFetchLatestDiscard = new MiracleStackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10,
                Padding = new Thickness(5),
                Children = { switchFetch, stackFetchLatest }
            };
            #endregion

            #region Fragment 4 - Do Nothing
            var switchDoNothing = new MiracleSwitch
            {
                Title = "Do nothing and get help from Telranix Transform support team",
                StyleId = "switchDoNothingId",
                AutomationId = "switchDoNothingId"
            };

            // The three Toggled handlers keep at most one switch on: turning one on clears the
            // other two. Clearing fires their own Toggled events, but those act only when a switch
            // turns on, so the updates don't loop. Turning a switch off leaves none selected,
            // which Proceed reports as no selection.
            switchDoNothing.Toggled += (sender, e) =>
            {
                if (switchDoNothing.IsToggled)
                {
                    switchFetch.IsToggled = false;
                    switchOverwrite.IsToggled = false;
                }
            };

            switchFetch.Toggled += (sender, e) =>
            {
                if (switchFetch.IsToggled)
                {
                    switchDoNothing.IsToggled = false;
                    switchOverwrite.IsToggled = false;
                }
            };

            switchOverwrite.Toggled += (sender, e) =>
            {
                if (switchOverwrite.IsToggled)
                {
                    switchDoNothing.IsToggled = false;
                    switchFetch.IsToggled = false;
                }
            };

            var lblDoNothing = new MiracleLabel
            {
                Text = "Do nothing and get help from Telranix Transform support team",
                Font = FontManager.FontByDevice(14, fontbold),
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.End
            };

            var stackDoNothingInfo = new MiracleStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Children = { lblDoNothing }
            };

            var stackDoNothing = new MiracleStackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = 10,
                Padding = new Thickness(5, 0, 5, 0),
                Children = { switchDoNothing, stackDoNothingInfo }
            };

            #endregion

            #region Fragment 5 - Buttons

            // Button height by device
            int idiomButtonHeight = 40;
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                idiomButtonHeight = 45;
            }
            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so
            // iOS gets 40, or 45 on a tablet, Android always 40 and Windows Phone 55.
            int buttonHeight = Device.OnPlatform(idiomButtonHeight, 40, 55);

            // Proceed Button
            var btnProceed = new MiracleButton()
            {
                Text = "Proceed",
                TextColor = T.ButtonTextColor,
                BackgroundColor = T.ButtonColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                StyleId = "btnProceedId",
                AutomationId = "btnProceedId",
                IsVisible = true,
                BorderRadius = 10,
                HeightRequest = buttonHeight
            };

            // Close Button
            var btnClose = new MiracleButton()
            {
                Text = "Close",
                TextColor = T.ButtonTextColor,
                BackgroundColor = T.ButtonColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                StyleId = "btnCloseId",
                AutomationId = "btnCloseId",
                Opacity = 0.7,
                IsVisible = false,
                HeightRequest = buttonHeight
            };
            btnClose.Clicked += (sender, e) =>
            {
                Navigation.PopAsync();
            };

            btnProceed.IsVisible = true;
            // Branches are tried in order: overwrite, discard, do nothing, then a prompt. Each of
            // the first two branches also needs its event to have a subscriber; without one the
            // test moves on to the next branch.
            btnProceed.Clicked += async (sender, e) =>
            {
                if (switchOverwrite.IsToggled && OnSubmitPendingDO != null)
                {
                    // Reachability is checked before the confirmation, so an offline user sees
                    // only the toast and never the dialog.
                    if (!Reachability.IsServerReachable())
                    {
                        await UIUtils.ShowToastAsync("", INTERNET_CONNECTION, ToastNotificationType.Warning, 4000);
                        return;
                    }

                    var answer = await Resolver.Resolve<IDialogs>().Confirm("Overwrite Data", "Are you sure you want to overwrite the data on the server?", "OK", "Cancel");

                    if (!answer)
                        return;

                    string errMsg = "";
                    try
                    {
                        // Loader calls are posted to the main thread because this handler
                        // continues after awaits; the -1 argument is passed through unchanged.
                        Device.BeginInvokeOnMainThread(() => Resolver.Resolve<IDialogs>().ShowLoader("Please Wait", "Working...", -1));

                        // Set before the event so the subscriber sees it; it stays set on the
                        // shared object even if the handler throws.
                        pendingDO.ForceSubmit = true;

                        // The loader is hidden only after this await completes. A fault goes to
                        // the catch, which hides the loader, and the error message is then shown
                        // in a toast on this page.
                        await OnSubmitPendingDO(pendingDO);

                        Device.BeginInvokeOnMainThread(() => Resolver.Resolve<IDialogs>().HideLoader());

                        // The page is popped before action runs, so the callback runs once this
                        // page is off the stack.
                        await Navigation.PopAsync();
                        action();
                    }
                    catch (Exception ex)
                    {
                        Device.BeginInvokeOnMainThread(() => Resolver.Resolve<IDialogs>().HideLoader());
                        errMsg = ex.Message;
                    }

                    // errMsg stays empty on success, so a toast appears only when the catch stored
                    // a non-blank exception message.
                    if (!String.IsNullOrWhiteSpace(errMsg))
                    {
                        await UIUtils.ShowToastAsync("Error", errMsg, ToastNotificationType.Warning, 2000);
                    }
                }
                else if (switchFetch.IsToggled && OnCancelPendingDO != null)
                {
                    if (!Reachability.IsServerReachable())
                    {
                        await UIUtils.ShowToastAsync("", INTERNET_CONNECTION, ToastNotificationType.Warning, 4000);
                        return;
                    }

                    var confirmation = await Resolver.Resolve<IDialogs>().Confirm("Discard Changes", "Are you sure you want to discard this submission? A copy of it will be saved in draft.", "OK", "Cancel");

                    if (!confirmation)
                        return;

                    string errMsg = "";
                    try
                    {
                        Device.BeginInvokeOnMainThread(() => Resolver.Resolve<IDialogs>().ShowLoader("Please Wait", "Working...", -1));
                        // Both flags are set before the event is raised so the subscriber can read
                        // them; like ForceSubmit, they stay set if the call fails.
                        pendingDO.IsReloadEntity = true;
                        pendingDO.SendInDraft = true;
                        await OnCancelPendingDO(pendingDO);
                        Device.BeginInvokeOnMainThread(() => Resolver.Resolve<IDialogs>().HideLoader());

                        await Navigation.PopAsync();
                        action();
                        // The success toast comes after the pop and the action call, so it is
                        // shown over the page underneath this one.
                        await UIUtils.ShowToastAsync("", " Your submission has been saved as draft.", ToastNotificationType.Success, 4000);
                    }
                    catch (Exception ex)
                    {
                        Device.BeginInvokeOnMainThread(() => Resolver.Resolve<IDialogs>().HideLoader());
                        errMsg = ex.Message;
                    }


                    if (!String.IsNullOrWhiteSpace(errMsg))
                    {
                        await UIUtils.ShowToastAsync("Error", errMsg, ToastNotificationType.Warning, 2000);
                    }
                    errMsg = null;
                }
                else if (switchDoNothing.IsToggled)
                {

                    // Only the event is awaited here; any exception it raises is not caught by
                    // this handler.
                    if (OnSubmitSupportTicketDO != null)
                    {
                        await OnSubmitSupportTicketDO(pendingDO);
                    }

                }
                else
                {
                    // Reached when no switch is on, or when the switch that is on has no event
                    // subscriber.
                    await Resolver.Resolve<IDialogs>().Prompt("", "Please make a selection first.", "OK");
                }
            };

            var buttonStack = new MiracleStackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5),
                Children = { btnProceed, btnClose }
            };

            #endregion

            // Page Content
            var content = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5),
                Spacing = 10,
                Children = { 
                    stackinfo,
                    SettingSeparator(),
                    stackOverWrite,
                    stackFetchLatestDiscard,
                    stackDoNothing,
                    buttonStack
                }
            };

            Title = "Resolve Problem";

            // The content stack sits inside a horizontal stack that carries the themed background,
            // and the scroll view lets the options scroll vertically on small screens.
            var pageLayout = new MiracleScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = ScrollOrientation.Vertical,
                Content = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 1,
                    Children = { content },
                    BackgroundColor = T.BackgroundColor
                },
                StyleId = "scrollViewId",
                AutomationId = "scrollViewId"
            };

            Content = pageLayout;
        }

        /// <summary>
        /// Builds a thin 0.5-unit horizontal rule used once, between the submission info and the
        /// options.
        /// </summary>
        private static Separator SettingSeparator()
        {
            return new Separator
            {

                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Xamarin.Forms.Color.FromHex("#A8B3C5"),
                HeightRequest = 0.5
            };
        }

        /// <summary>
        /// Returns a status word: "Synced" wins over everything; otherwise a fatal error gives
        /// "Warning" while FatalRetryCount is below 3 and "Error" from 3 up; no fatal error gives
        /// "Pending". For example, FatalRetryCount 2 gives "Warning" and 3 gives "Error".
        /// </summary>
        public static string GetPendingDOStatus(PendingSubmissionDO pendingDO)
        {
            string statusImage = "";
            if (pendingDO.Synced)
            {
                statusImage = "Synced";
            }
            else if (pendingDO.HasFatalError)
            {
                if (pendingDO.FatalRetryCount < 3)
                {
                    statusImage = "Warning"; //submission_warning
                }
                else
                {
                    statusImage = "Error";   //submission_error
                }
            }
            else
            {
                statusImage = "Pending"; //submission_pending
            }

            return statusImage;
        }

        /// <summary>
        /// Picks the base icon name with the same tests as GetPendingDOStatus, then adds "_partial"
        /// for partial submissions; a synced partial submission gives "submission_success_partial".
        /// </summary>
        public static ImageSource GetPendingDOStatusImage(PendingSubmissionDO pendingDO)
        {
            string statusImage = "";
            ImageSource imgSrc = "";

            if (pendingDO.Synced)
            {
                statusImage = "submission_success";
            }
            else if (pendingDO.HasFatalError)
            {
                if (pendingDO.FatalRetryCount < 3)
                {
                    statusImage = "submission_warning";
                }
                else
                {
                    statusImage = "submission_error";
                }
            }
            else
            {
                statusImage = "submission_pending";
            }

            if (pendingDO.PartialSubmission)
            {
                statusImage += "_partial";
            }

            // iOS and Windows Phone load "Images/<name>.png" while Android loads the bare name, in
            // OnPlatform's iOS, Android, Windows Phone order.
            return Device.OnPlatform(ImageSource.FromFile("Images/" + statusImage + ".png"),
                                     ImageSource.FromFile(statusImage),
                                     ImageSource.FromFile("Images/" + statusImage + ".png")
                                    );
        }
    }
}

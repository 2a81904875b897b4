/*
 * Shows a full-screen page that runs a forced update and reflects its progress, failures and an
 * update prompt. The constructor builds a logo and message in the center, plus three bottom panels
 * (progress, retry, update) that the public methods show and hide. About one second after
 * construction, a background task starts AppController's force update process. It passes the
 * flags, UpdateProgress as the progress callback, the page itself and a self-referencing retry
 * action. UpdateProgress, ShowRetry and ShowUpdate may be called off the UI thread, so each one
 * queues its changes on the main thread. OnDestroy and a successful retried run both clear two
 * AppController flags.
 */
using System;
using Xamarin.Forms;
using BraraTor.Localization;
using BraraTor.Data.DO.Enums;
using BraraTor.Transport;
using BraraTor.BL;
using BraraTor.Logging;
using BraraTor.UI.Controls;
using System.Threading.Tasks;
using BraraTor.UI.Utils;
using BraraTor.UI.Pages.Base;
using Toasts.Forms.Plugin.Abstractions;

namespace BraraTor.UI.Pages
{
    /// <summary>
    /// Each control is a field because the constructor only builds them; later callbacks change
    /// their text, progress and visibility.
    /// </summary>
    public class ForceUpdatePage : MiracleContentPage
    {
        private MiracleProgressBar progressBar;
        private MiracleLabel progressLabel;
        private MiracleLabel mainLabel;
        private MiracleStackLayout progressLayout;
        private MiracleStackLayout bottomLayout;
        private MiracleStackLayout centerLayout;
        private MiracleButton retryButton;
        private MiracleButton updateButton;
        private MiracleButton dismissButton;
        private MiracleLabel retryLabel;
        private MiracleLabel updateLabel;
        private MiracleLabel updateLabel2;
        private MiracleStackLayout retryLayout;
        private MiracleStackLayout updateLayout;
        private MiracleImage logoImage;
        /// <summary>
        /// These guards make sure the Clicked handlers are attached only on the first ShowRetry or
        /// ShowUpdate call. The actions captured then stay bound for the life of the page, and
        /// actions passed in later calls are not attached.
        /// </summary>
        private bool retryBound;
        private bool updateBound;
        private Color buttonColor;
        private Color backgroundColor;
        private Color textColor;
        private string defaultFontName;
        private string defaultBoldFontName;
        private static Logger logger = Logger.GetInstance(typeof(LoadingPage).ToString());

        /// <summary>
        /// Passed unchanged to every PerformForceUpdateProcess call, both the first attempt and
        /// each retry.
        /// </summary>
        ForceUpdateFlags forceUpdateFlags;
        public delegate void RetryDelegate();

        /// <summary>
        /// Device.OnPlatform takes the iOS, Android and Windows Phone values in that order. Only
        /// the iOS size comes from these fields.
        /// </summary>
        private int iOSWidth = 85;
        private int iOSHeight = 25;

        public ForceUpdatePage(ForceUpdateFlags forceUpdateFlags)
        {
            // For example, on Android the retry button asks for 85 by 35, and on the third
            // platform 100 by 55.
            var buttonWidth = Device.OnPlatform(iOSWidth, 85, 100);
            var buttonHeight = Device.OnPlatform(iOSHeight, 35, 55);

            this.forceUpdateFlags = forceUpdateFlags;

            // The theme colors are crossed: the page background uses the theme's accent text
            // color, and labels use its button color. The update button inverts the pair again.
            this.backgroundColor = T.AccentTextColor;
            this.textColor = T.ButtonColor;
            this.buttonColor = T.AccentTextColor;
            this.defaultFontName = T.DefaultFontName;
            this.defaultBoldFontName = T.DefaultBoldFontName;

              // Applied to the page itself; the child layouts set no background of their own.
              BackgroundColor = this.backgroundColor;

            logoImage = new MiracleImage
            {
                Aspect = Aspect.AspectFit,
                Source = UIUtils.GetImageSourcePlateform("mt_logo_dark"),
                
                HeightRequest =170,
                WidthRequest = 170,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };

            retryLabel = new MiracleLabel
            {
                TextColor = textColor,
                Font = FontManager.FontByDevice(14,"OpenSans"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };

            retryButton = new MiracleButton
            {
                WidthRequest = buttonWidth,
                HeightRequest = buttonHeight,
                Font = FontManager.FontByDevice(14, "OpenSans"),
                BackgroundColor = T.AccentColor,
                TextColor = T.AccentTextColor,
                Text = Strings.retry,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                StyleId = "retryButtonId",
                AutomationId = "retryButtonId"
            };

			updateLabel = new MiracleLabel
			{
				TextColor = textColor,
				Font = FontManager.FontByDevice(13,"OpenSans"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
                WidthRequest = 400,
                Text = "This version of Telranix transform is old. It is highly recommend that you update the app. Please go to App Store to update it."
			};

            updateLabel2 = new MiracleLabel
            {
                TextColor = textColor,
                Font = FontManager.FontByDevice(11, "OpenSans"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = "Your update will be free of charge"
            };

			updateButton = new MiracleButton
			{
				TextColor = backgroundColor,
				Font = FontManager.FontByDevice(14, "OpenSans"),
				BackgroundColor = textColor,
				Text = "Update Telranix Transform",
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Start,
				StyleId = "updateButtonId",
                AutomationId = "updateButtonId",
                CornerRadius = 5,
                BorderColor = textColor,
                BorderWidth = 1,
                HeightRequest = 45,
                WidthRequest = 250
			};

            dismissButton = new MiracleButton
            {
                TextColor = textColor,
                Font = FontManager.FontByDevice(14, "OpenSans"),
                Text = "Update later",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                StyleId = "dismissButtonId",
                AutomationId = "dismissButtonId",
                CornerRadius = 5,
                BorderColor = textColor,
                BorderWidth = 1,
                BackgroundColor = Color.FromHex("#DADADA"),
                HeightRequest = 45,
                WidthRequest = 250
            };


            // Starts hidden and only appears through ShowRetry; the progress panel is the one
            // visible at first.
            retryLayout = new MiracleStackLayout
            {
                Orientation = StackOrientation.Vertical, Children = { retryLabel, retryButton },
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = false,
            };

            // Starts hidden and only appears through ShowUpdate. It holds the prompt, the update
            // and dismiss buttons, and the free-of-charge note.
            updateLayout = new MiracleStackLayout
            {
                Orientation = StackOrientation.Vertical, Children = { updateLabel, updateButton,dismissButton,updateLabel2 },
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = false
            };

			mainLabel = new MiracleLabel
			{
				TextColor = textColor,
				Font = FontManager.FontByDevice(13,"OpenSans"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
                WidthRequest = 400,
                Text = "Your app needs an update. Please wait while we are submitting your pending submissions and updating your app",
                Margin = new Thickness(5,0)
            };

			progressLabel = new MiracleLabel
			{
				TextColor = textColor,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
			};

			progressBar = new MiracleProgressBar
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Start,
                HeightRequest = 10,
                WidthRequest = 100
			};

			// Visible from the start, so the first attempt's progress shows without any call to a
			// Show method.
			progressLayout = new MiracleStackLayout
			{
                Orientation = StackOrientation.Vertical,
                Children = { progressBar, progressLabel },
				VerticalOptions = LayoutOptions.EndAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Padding = new Thickness(0, 0, 0, 10)
			};

            centerLayout = new MiracleStackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = { logoImage, mainLabel },
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

			// The three panels stack here. Each Show method and button handler toggles IsVisible
			// on them to decide which one the user sees.
			bottomLayout = new MiracleStackLayout
			{
				Orientation = StackOrientation.Vertical,
				Children = { progressLayout, retryLayout, updateLayout },
				VerticalOptions = LayoutOptions.EndAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Padding = new Thickness(0, 0, 0, 10)
			};

			var activityIndicator = new ActivityIndicator { IsRunning = true };

			Content = new MiracleStackLayout
			{
				Children = { centerLayout, bottomLayout },
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,

			};
            // Declared as null first so the lambda can refer to itself. It hands itself to
            // PerformForceUpdateProcess and to ShowRetry, which lets a failed retry be retried
            // again with the same action.
            Action action = null;
            action = async () =>
            {
                // When the server is unreachable, the action returns without doing anything. The
                // retry button checks reachability itself and shows a toast before calling it.
                if (Reachability.IsServerReachable(null))
                {
                    try
                    {
                        await AppController.GetInstance().PerformForceUpdateProcess(forceUpdateFlags, UpdateProgress, this, action);
                        // These two flags are reset only after a retried run completes. The first
                        // attempt in the background task does not reset them.
                        AppController.GetInstance().isForceUpdatePageOpen = false;
                        AppController.GetInstance().EntityMetaDataExecuted = false;
                    }
                    catch (Exception e)
                    {
                        // The exception message becomes the retry label text. The retry action is
                        // this same lambda.
                        ShowRetry(e.Message, action);
                    }
                }
            };
            // The task is not awaited, so the constructor returns at once and the page exists
            // before the update work begins. Unlike a retry, this first attempt does not check
            // reachability.
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    // Waits 1000 ms before starting the process.
                    await Task.Delay(1000);
                    await AppController.GetInstance().PerformForceUpdateProcess(forceUpdateFlags, UpdateProgress, this, action);
                }
                catch(Exception e)
                {
                    // A failure of this first attempt shows the message and binds the retry
                    // action, so the button restarts the update with the same flags.
                    ShowRetry(e.Message, action);
                }
            });
        }

        /// <summary>
        /// Clears the same two controller flags a successful retry clears, so leaving the page also
        /// resets them.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            AppController.GetInstance().isForceUpdatePageOpen = false;
            AppController.GetInstance().EntityMetaDataExecuted = false;

        }

        /// <summary>
        /// Called by the update process with a progress value and a status message. The label and
        /// bar are written inside BeginInvokeOnMainThread because the caller may be on a worker
        /// thread.
        /// </summary>
        public void UpdateProgress(float progress, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                progressLabel.Text = message;
                progressBar.Progress = progress;
            });
        }

        /// <summary>
        /// Swaps the progress panel for the retry panel and shows the failure message. Every call
        /// updates the message, but only the first call binds onRerty to the button.
        /// </summary>
        public void ShowRetry(string message, System.Action onRerty)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                retryLabel.Text = message;
                retryLayout.IsVisible = true;
                progressLayout.IsVisible = false;
                // Without this guard, each failure would add another handler and one click would
                // start the process several times.
                if (!retryBound)
                {
                    retryButton.Clicked += (sender, e) =>
                    {
                        // Reachability is checked when the button is clicked, not when the retry
                        // panel is shown. For example, a failure while offline leaves the panel
                        // visible until a click happens after the connection returns.
                        if (Reachability.IsServerReachable(null))
                        {
                            // The progress panel comes back before onRerty runs, so the progress
                            // callbacks of the new attempt are visible.
                            retryLayout.IsVisible = false;
                            progressLayout.IsVisible = true;
                            onRerty();
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // The toast has an empty title, uses the warning style and lasts
                                // 2000 ms. The retry panel stays visible so the user can try
                                // again.
                                UIUtils.ShowToast("", "You must be connected to the internet in order to processes", ToastNotificationType.Warning, 2000);
                            });
                        }
                    };
                }
                // Set inside the main-thread callback. Because the main thread runs queued
                // callbacks one at a time, two quick calls still attach only one handler.
                retryBound = true;
            });
        }
        /// <summary>
        /// Replaces the progress panel with the update prompt. The caller supplies what happens on
        /// update and on dismiss.
        /// </summary>
        public void ShowUpdate(System.Action onUpdate,System.Action onDismiss)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                updateLayout.IsVisible = true;
                progressLayout.IsVisible = false;
                // Both handlers are attached together under one flag, so repeated prompts keep the
                // first pair of actions.
                if (!updateBound)
                {
                    updateButton.Clicked += (sender, e) =>
                    {
                        // Each button hides the prompt and brings back the progress panel before
                        // its action runs, so any later progress reports are shown.
                        updateLayout.IsVisible = false;
                        progressLayout.IsVisible = true;
                        onUpdate();
                    };
                    dismissButton.Clicked += (sender, e) =>
                    {
                        updateLayout.IsVisible = false;
                        progressLayout.IsVisible = true;
                        onDismiss();
                    };
                }
                updateBound = true;
            });
        }   

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}

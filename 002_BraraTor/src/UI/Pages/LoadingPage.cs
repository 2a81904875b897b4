/*
 * Shows a loading screen with a progress bar and status line, and switches to a retry screen with
 * a message and a button when loading fails. Both screens are built once in the constructor and
 * placed in one stack, and only one is visible at a time, by toggling IsVisible. UpdateProgress
 * and ShowRetry can be called from any thread because they post their changes to the main thread.
 * Pressing retry switches back to the progress view before running the retry action.
 */
using System;
using Xamarin.Forms;
using BraraTor.UI.Pages.Base;
using BraraTor.Localization;
using BraraTor.Logging;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages;
using Xamarin.Forms.Xaml;

namespace BraraTor.UI.Pages
{
    public class LoadingPage : MiracleContentPage
    {
        private MiracleProgressBar progressBar;
        private MiracleLabel progressLabel;
        private MiracleStackLayout progressLayout;
        private MiracleButton retryButton;
        private MiracleLabel retryLabel;
        private MiracleStackLayout retryLayout;
        /// <summary>
        /// Tracks whether the retry button's Clicked handler is attached, so repeated ShowRetry
        /// calls do not add more handlers.
        /// </summary>
        private bool retryBound;

        private Color buttonColor;
        private Color backgroundColor;
        private Color textColor;
        private string defaultFontName;
        private string defaultBoldFontName;

        public LoadingPage()
        {
            backgroundColor = T.IntroBackgroundColor;
            textColor = T.AccentTextColor;
            buttonColor = T.ButtonColor;
            defaultFontName = T.DefaultFontName;
            defaultBoldFontName = T.DefaultBoldFontName;
            BackgroundColor = backgroundColor;

            // The retry label and button sit in a layout that starts hidden and is shown only by
            // ShowRetry.
            retryLabel = new MiracleLabel
            {
                TextColor = textColor,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };

            retryButton = new MiracleButton
            {
                TextColor = textColor,
                BackgroundColor = buttonColor,
                Text = Strings.retry,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
            };

            retryButton.StyleId = "retryButtonId";
            // The same id is set as StyleId and AutomationId so UI tests can find the button.
            retryButton.AutomationId = "retryButtonId";

            retryLayout = new MiracleStackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    retryButton,
                    retryLabel,
                },
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = false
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
                WidthRequest = 100,
            };

            // The progress view is visible from the start, and its bottom padding of 10 leaves a
            // gap beneath the label.
            progressLayout = new MiracleStackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    progressBar,
                    progressLabel
                },
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(0, 0, 0, 10),
            };

            // Both views share one stack, and the hidden one takes no space, so the visible view
            // keeps its position.
            Content = new MiracleStackLayout
            {
                Children =
                {
                    progressLayout,
                    retryLayout,
                }
            };

        }

        /// <summary>
        /// Sets the label and the bar together on the main thread. Xamarin's ProgressBar uses a
        /// range of 0 to 1, so 0.25 fills a quarter of the 100-wide bar.
        /// </summary>
        public void UpdateProgress(float progress, string message)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    progressLabel.Text = message;
                    progressBar.Progress = progress;
                }
            );
        }

        public void ShowRetry(string message, Action onRerty)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    retryLabel.Text = message;
                    retryLayout.IsVisible = true;
                    progressLayout.IsVisible = false;

                    // The handler is attached only on the first call and captures that call's
                    // onRerty. Later calls change the message, but the button still runs the first
                    // action.
                    if (!retryBound)
                    {
                        retryButton.Clicked += (sender, e) =>
                        {
                            // The views switch back before onRerty runs, so progress reported
                            // during the retry is shown at once.
                            retryLayout.IsVisible = false;
                            progressLayout.IsVisible = true;
                            onRerty();
                        };
                    }

                    retryBound = true;
                }
            );
        }

        public delegate void RetryDelegate();

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// One logger is shared by every instance and named by the full type name.
        /// </summary>
        static Logger logger = Logger.GetInstance(typeof(LoadingPage).ToString()); 
    }
}

/*
 * A full-screen prompt with a logo, a caption, an entry and a Continue button, stacked in the
 * center and colored from the current theme T. Finishing the entry and pressing the button both
 * run Continue, which trims the text and then either warns with a toast or raises GotAppID. The
 * back button raises GotAppID only when someone is listening; otherwise it falls back to the
 * page's default back behavior.
 */
using System;
using Xamarin.Forms;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Utils;
using Toasts.Forms.Plugin.Abstractions;

namespace BraraTor.UI.Pages
{
    /// <summary>
    /// Asks for the ID of the app to load. Continue reports the ID with UPDATE; the back button
    /// reports CANCEL, leaving the app as it is.
    /// </summary>
    public class GetAppIDPage : MiracleContentPage
    {
        public enum actionTypes
        {
            UPDATE,
            CANCEL
        }

        /// <summary>
        /// Receives the trimmed ID with UPDATE, or null with CANCEL.
        /// </summary>
        public event Action<string, actionTypes> GotAppID;

        private MiracleEntry appIDEntry;

        public GetAppIDPage()
        {
            BackgroundColor = T.IntroBackgroundColor;

            var logo = new MiracleImage
            {
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                Source = UIUtils.GetLogoSource(),
                HeightRequest = 170,
                WidthRequest = 170,
            };
            var label = new MiracleLabel
            {
                Text = "Enter the ID of your app",
                TextColor = T.AccentTextColor,
                HorizontalTextAlignment = TextAlignment.Center,
                AutomationId = "appIDLabelId",
            };
            appIDEntry = new MiracleEntry
            {
                Placeholder = "App ID",
                TextColor = T.AccentTextColor,
                PlaceholderTextColor = T.VeryLightTextColor,
                HorizontalTextAlignment = TextAlignment.Center,
                AutomationId = "appIDEntryId",
            };
            var continueButton = new MiracleButton
            {
                Text = "Continue",
                TextColor = T.ButtonTextColor,
                BackgroundColor = T.ButtonColor,
                HorizontalOptions = LayoutOptions.Center,
                AutomationId = "continueButtonId",
            };
            // The keyboard's return key and the button share one path, so both go through the same
            // empty check.
            appIDEntry.Completed += (sender, e) => Continue();
            continueButton.Clicked += (sender, e) => Continue();

            Content = new MiracleStackLayout
            {
                Padding = new Thickness(25),
                Spacing = 15,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children = { logo, label, appIDEntry, continueButton }
            };
        }

        private void Continue()
        {
            // Null text counts as empty. Trimming means "  abc " is reported as "abc", and text
            // made only of spaces is rejected.
            var appCode = (appIDEntry.Text ?? "").Trim();
            if (appCode.Length == 0)
            {
                UIUtils.ShowToast("App ID", "Please enter a valid app ID", ToastNotificationType.Warning);
                return;
            }
            // With no subscriber, a valid ID goes nowhere.
            if (GotAppID != null)
                GotAppID(appCode, actionTypes.UPDATE);
        }

        /// <summary>
        /// Returning true tells Xamarin.Forms the press is handled, so the page is not popped here;
        /// the subscriber decides what happens next.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (GotAppID == null)
                return base.OnBackButtonPressed();
            GotAppID(null, actionTypes.CANCEL);
            return true;
        }
    }
}

/*
 * Builds the page shown when there is no application data, with a logo, a message and two buttons.
 * "Retry Loading App" raises OnReloadApp right away. "Fetch New App" first asks the user to
 * confirm the permanent deletion and raises OnNewApp only if they accept. The page does no loading
 * or deleting itself; the owner does that work by subscribing to the two events. If an event has
 * no subscriber, its button does nothing.
 */
using Xamarin.Forms;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Utils;
using XLabs.Ioc;
using BraraTor.Data;

namespace BraraTor.UI.Pages
{
    public class NoAppDataPage : MiracleContentPage
    {
        /// <summary>
        /// Raised by the retry button. Subscribers should reload the current application.
        /// </summary>
        public event AppIDListener OnReloadApp;
        /// <summary>
        /// Takes no arguments and returns nothing, so subscribers get no details about the request.
        /// </summary>
        public delegate void AppIDListener();
        /// <summary>
        /// Raised only after the user agrees to fetch a new application.
        /// </summary>
        public event AppIDListener OnNewApp;
        public NoAppDataPage()
        {
            // Intro background colour, with the white label text and button borders set below
            // drawn on top of it.
            BackgroundColor = MiracleColor.IntroBackgroundColor;
            // build the page
            #region Page Layout
            MiracleImage img = new MiracleImage
            {
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                IsClickable = false,
                Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("Images/page_logo.png"),
                            ImageSource.FromFile("page_logo"),
                            ImageSource.FromFile("Images/page_logo.png")),
                HeightRequest = 170,
                WidthRequest = 170,

            };
            // Outlined button with a transparent fill; the white border and accent text carry its
            // look.
            MiracleButton Retry = new MiracleButton
            {
                Text = "Retry Loading App",
                BorderColor = Color.White,
                BorderRadius = 5,
                BorderWidth = 1,
                BackgroundColor = Color.Transparent,
                TextColor = MiracleColor.AccentTextColor,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                StyleId = "btnReloadId",
                AutomationId = "btnReloadId",
            };
            // Styled the same as the retry button so the pair look alike side by side.
            MiracleButton fetchNew = new MiracleButton
            {
                Text = "Fetch New App",
                BorderColor = Color.White,
                BorderRadius = 5,
                BorderWidth = 1,
                BackgroundColor = Color.Transparent,
                TextColor = MiracleColor.AccentTextColor,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                StyleId = "btnNewId",
                AutomationId = "btnNewId",
            };

            // The null check skips raising the event when no handler is attached.
            Retry.Clicked += (sender, e) =>
            {
                // get the active application
                if (OnReloadApp != null)
                {
                    OnReloadApp();
                }
            };

            // The handler is async so it can await the user's answer without blocking the UI
            // thread.
            fetchNew.Clicked += async (sender, e) =>
            {
                // fetch new application
                if (OnNewApp != null)
                {
                    // An IDialogs implementation must already be registered with the XLabs
                    // resolver; the dialog is shown only when OnNewApp has a subscriber.
                    bool confirm = await Resolver.Resolve<IDialogs>().
                    Confirm("Fetch New Application",
                    "This application along with all of it's data will be deleted from device permanently. This operation cannot be undone. "
                            + "Are you sure you want to fetch a new application?", "OK", "Cancel");

                    // Choosing Cancel, or closing the dialog without OK, leaves the application
                    // untouched.
                    if (confirm)
                        OnNewApp();
                }
            };

            // Logo, message and button row stacked vertically and centred; the buttons sit side by
            // side in a horizontal layout.
            MiracleStackLayout canvas = new MiracleStackLayout
            {
                Padding = new Thickness(0, 25),
                Spacing = 15,
                Children =
                    {
                        img,
                        new MiracleLabel
                        {
                            Text = Localization.Strings.no_app_data,
                            Font = FontManager.FontByDevice(20, MiracleColor.DefaultFontName),
                            FontTypeFace = MiracleColor.DefaultFontName,
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalTextAlignment = TextAlignment.Center,
                            TextColor = Color.White,
                        },

                        new MiracleStackLayout
                        {
                            Padding = new Thickness(0, 10),
                            Spacing = 10,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Orientation = StackOrientation.Horizontal,
                            Children =
                            {
                                Retry,
                                fetchNew,
                            }
                        },
                    },
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // The finished layout becomes the page content, and the buttons respond to taps from
            // here on.
            this.Content = canvas;
            #endregion Page Layout
        }
    }
}

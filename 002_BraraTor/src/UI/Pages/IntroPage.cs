/*
 * Builds an introductory carousel from an XML config, and gives its final page a status area with
 * a progress bar, retry and back buttons and a login button. The constructor loads the carousel
 * entries and makes one page per entry through GenerateCarouselPage. The last entry, or a bare
 * fallback page when there are no entries, also gets the status controls from
 * GenerateLastPageLayout. All those controls bind to one ProgressModel, which is set as the page's
 * BindingContext. Callers steer the screen through updateProgress, ChangeLoaderPage, ShowRetry and
 * ShowLogin, which set model properties or store callbacks that the buttons later invoke.
 */
using BraraTor.Config.Utils;
using BraraTor.Data.DO;
using BraraTor.Data.Models;
using BraraTor.Logging;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using static BraraTor.Localization.Strings;

namespace BraraTor.UI.Pages
{
    public partial class IntroPage : MiracleCarouselPage
    {
        /// <summary>
        /// Shared by all instances; it is written to only when the intro config fails to load in
        /// the constructor.
        /// </summary>
        private static Logger logger = Logger.GetInstance(typeof(LoadingPage).ToString());

        /// <summary>
        /// Carousel entries read from the config. An empty list stands in when loading fails, so
        /// the constructor's loops never see null.
        /// </summary>
        private List<CarouselData> carouselInfos;

        /// <summary>
        /// Single binding source for every status control on the last page. The public methods
        /// change its properties, and the bindings update the controls.
        /// </summary>
        private ProgressModel progressModel = new ProgressModel();

        /// <summary>
        /// Theme colours captured once in the constructor. GenerateLastPageLayout reads them, so
        /// they must be set before any page is generated.
        /// </summary>
        private Color buttonColor;
        private Color buttonTextColor;
        private Color backgroundColor;
        private Color textColor;

        /// <summary>
        /// Font names from the theme, used for the status label, the progress message and the login
        /// button.
        /// </summary>
        private string defaultFontName;
        private string defaultBoldFontName;

        /// <summary>
        /// Field assignment, config loading and page generation must run in this order, because
        /// page generation reads the colour and font fields.
        /// </summary>
        public IntroPage()
        {
            backgroundColor = T.IntroBackgroundColor;
            textColor = T.AccentTextColor;
            buttonTextColor = T.ButtonTextColor;
            buttonColor = T.ButtonColor;

            defaultFontName = T.DefaultFontName;
            defaultBoldFontName = T.DefaultBoldFontName;


            BackgroundColor = backgroundColor;

            try
            {
                // The config is deserialized as a CarouselDataSet. Any exception during loading is
                // caught, so a missing or malformed file gives an empty carousel instead of a
                // crash.
                carouselInfos = ((CarouselDataSet)ConfigUtils.LoadConfig("BraraTor.IntroConfig.xml", typeof(CarouselDataSet))).CarouselList;
            }
            catch (Exception ex)
            {
                logger.warn("Load from IntroConfig Failed", ex);
                carouselInfos = new List<CarouselData>();
            }
            // Every entry except the last becomes a plain page. For example, with 3 entries,
            // indexes 0 and 1 are generated here and index 2 below. With 0 entries, Count - 1 is
            // -1 and the loop body never runs.
            for (int i = 0; i < carouselInfos.Count - 1; i++)
            {
                var carouselInfo = carouselInfos.ElementAt(i);

                GenerateCarouselPage(carouselInfo);
            }

            // The last entry is generated with islastPage set, so the status controls share its
            // page. With exactly one entry, that entry is both the first and the status page.
            if (carouselInfos.Count > 0)
            {
                var carouselInfo = carouselInfos.ElementAt(carouselInfos.Count - 1);

                GenerateCarouselPage(carouselInfo, true);
            }
            else
            {
                // Fallback when there are no entries. It uses the same layout settings as a
                // generated page but has no title, message or images, so the status controls still
                // exist and the public methods still have something to drive.
                MiracleStackLayout pageLayout = new MiracleStackLayout()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(25),
                    Spacing = 25,
                };

                GenerateLastPageLayout(pageLayout);

                // Device.OnPlatform takes iOS, Android and Windows values in that order. That
                // gives 20 of top padding on iOS and 40 of bottom padding on the third platform.
                var carouselPage = new MiracleContentPage()
                {
                    BackgroundColor = backgroundColor,
                    Content = pageLayout,
                    Padding = new Thickness(0, Device.OnPlatform(20, 0, 0), 0, Device.OnPlatform(0, 0, 40)),
                };
                Children.Add(carouselPage);
            }

            // The binding context is set after all pages exist. The generated controls set
            // bindings without their own source and so resolve against this model.
            BindingContext = progressModel;
            // The progress area starts out visible, while retry and login stay hidden through the
            // model's false defaults.
            progressModel.IsShowProgress = true;
        }


        /// <summary>
        /// Builds one carousel page top to bottom: an optional image, the upper-cased title and the
        /// message, then either the status controls (last page) or an optional tracker image. The
        /// page is then appended to Children.
        /// </summary>
        private void GenerateCarouselPage(CarouselData carouselInfo, bool islastPage = false)
        {
            MiracleStackLayout pageLayout = new MiracleStackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(25),
                Spacing = 25,
            };

            // On UWP, when there is no background image, the entry's hex colour is also applied to
            // the inner layout, not only to the page.
            if (Device.RuntimePlatform == Device.UWP && string.IsNullOrEmpty(carouselInfo.BackgroundImage))
            {
                pageLayout.BackgroundColor = Color.FromHex(carouselInfo.BackGroundColor);
            }
            if (!string.IsNullOrEmpty(carouselInfo.PageImage))
            {
                MiracleImage image = new MiracleImage();
                image.Source = carouselInfo.PageImage;
                image.Aspect = Aspect.AspectFit;
                image.IsClickable = false;
                // An ImageSize of -1 means the image stretches across the full width. Any other
                // value is turned into a device-scaled width through SizeManager and centred.
                if (carouselInfo.ImageSize == -1)
                {
                    image.HorizontalOptions = LayoutOptions.FillAndExpand;
                }
                else
                {
                    image.WidthRequest = SizeManager.PixelsByDevice(carouselInfo.ImageSize);
                    image.HorizontalOptions = LayoutOptions.Center;
                }
                image.VerticalOptions = LayoutOptions.CenterAndExpand;
                pageLayout.Children.Add(image);
            }
            var title = new MiracleLabel();
            // Every title is upper-cased before display, whatever case the config uses.
            title.Text = carouselInfo.Title.ToUpper();
            title.Font = FontManager.FontByDevice(carouselInfo.TitleSize, carouselInfo.TitleFont);
            title.FontTypeFace = carouselInfo.TitleFont;
            title.TextColor = Color.FromHex(carouselInfo.TitleColor);
            title.HorizontalOptions = LayoutOptions.FillAndExpand;
            title.VerticalOptions = LayoutOptions.CenterAndExpand;
            title.HorizontalTextAlignment = TextAlignment.Center;
            pageLayout.Children.Add(title);
            var message = new MiracleLabel();
            message.Text = carouselInfo.Message;
            message.Font = FontManager.FontByDevice(carouselInfo.MessageSize, carouselInfo.MessageFont);
            message.FontTypeFace = carouselInfo.MessageFont;
            message.TextColor = Color.FromHex(carouselInfo.MessageColor);
            message.HorizontalOptions = LayoutOptions.FillAndExpand;
            message.VerticalOptions = LayoutOptions.CenterAndExpand;
            message.HorizontalTextAlignment = TextAlignment.Center;
            pageLayout.Children.Add(message);

            // On the last page, the tracker image is skipped even if the entry supplies one, and
            // the status controls take its place.
            if (islastPage)
            {
                GenerateLastPageLayout(pageLayout);
            }
            else if (!string.IsNullOrEmpty(carouselInfo.TrackerImage))
            {
                MiracleImage image = new MiracleImage();
                image.Source = carouselInfo.TrackerImage;
                image.Aspect = Aspect.AspectFit;
                image.HorizontalOptions = LayoutOptions.Center;
                image.VerticalOptions = LayoutOptions.EndAndExpand;
                image.IsClickable = false;
                pageLayout.Children.Add(image);
            }

            // The entry's hex background colour is applied here first. It is then replaced below
            // when no background image is given.
            MiracleContentPage carouselPage = new MiracleContentPage()
            {
                Content = pageLayout,
                Padding = new Thickness(0, Device.OnPlatform(20, 0, 0), 0, Device.OnPlatform(0, 0, 40)),
                BackgroundColor = Color.FromHex(carouselInfo.BackGroundColor),
                BackgroundImageAlign = Enums.Alignment.End,
                BackgroundImageStretch = Aspect.AspectFill,
            };

            // With a background image, the image is drawn over the entry's colour, aligned to the
            // end and filled with AspectFill.
            if (!string.IsNullOrEmpty(carouselInfo.BackgroundImage))
            {
                carouselPage.BackgroundImageSource = ImageSource.FromFile(carouselInfo.BackgroundImage);
            }
            else
            {
                // Without a background image, the page ends up with the theme's intro colour, not
                // the entry's hex colour.
                carouselPage.BackgroundColor = T.IntroBackgroundColor;
            }
            Children.Add(carouselPage);
        }

        /// <summary>
        /// Adds four stacked blocks to the given layout: a logo, the progress area, the retry area
        /// and the login area. Their visibility flags in the model decide which ones show at any
        /// moment.
        /// </summary>
        private void GenerateLastPageLayout(MiracleStackLayout pageLayout)
        {
            #region retry

            // Shows the text passed to ShowRetry, through the RetryMessage binding below.
            var statusMessage = new MiracleLabel()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = textColor,
                Font = FontManager.FontByDevice(14, defaultBoldFontName),
                FontTypeFace = defaultBoldFontName,
            };
            // Text comes from the localized retry string. StyleId and AutomationId give UI tests a
            // stable handle.
            var retryBtn = new MiracleButton()
            {
                Text = retry,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TextColor = buttonTextColor,
                BackgroundColor = buttonColor,
                StyleId = "retryButtonId",
                AutomationId = "retryButtonId",
            };
            var goBackBtn = new MiracleButton()
            {
                Text = go_back,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TextColor = buttonTextColor,
                BackgroundColor = buttonColor,
                StyleId = "goBackButtonId",
                AutomationId = "goBackButtonId",
            };
            // Places the two buttons side by side. The retry area then stacks this row above the
            // status message.
            MiracleStackLayout btnHLayout = new MiracleStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0, 0, 0, 10),
                Children =
                {
                    retryBtn,
                    goBackBtn
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
           
            // The retry area as a whole is shown or hidden by IsShowRetry. Each button inside it
            // has its own flag, so one button can be hidden while the area is visible.
            MiracleStackLayout retryHLayout = new MiracleStackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0, 0, 10),
                Children =
                {
                    btnHLayout,
                    statusMessage
                },
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // These binding paths must match the model's property names exactly. The setters raise
            // PropertyChanged with the same strings.
            statusMessage.SetBinding(MiracleLabel.TextProperty, "RetryMessage");
            retryHLayout.SetBinding(StackLayout.IsVisibleProperty, "IsShowRetry");
            retryBtn.SetBinding(MiracleButton.IsVisibleProperty, "IsShowRetryBtn");
            goBackBtn.SetBinding(MiracleButton.IsVisibleProperty, "IsShowBackBtn");

            // Retry hides the retry area and shows the progress area again before calling the
            // stored callback. That way the screen already shows a running load even if no
            // callback was set.
            retryBtn.Clicked += (object sender, EventArgs e) =>
            {
                this.progressModel.IsShowRetry = false;
                this.progressModel.IsShowProgress = true;
                if (this.progressModel.OnRetry != null)
                {
                    this.progressModel.OnRetry();

                }
            };
            // Same flow as retry, but it calls the OnGoBack callback stored by ShowRetry.
            goBackBtn.Clicked += (object sender, EventArgs e) =>
            {
                this.progressModel.IsShowRetry = false;
                this.progressModel.IsShowProgress = true;
                if (this.progressModel.OnGoBack != null)
                {
                    this.progressModel.OnGoBack();
                }
            };
            #endregion

            #region progress 

            // Progress caption, bound to ProgressMessage, shown under the bar.
            var message = new MiracleLabel()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = textColor,
                Font = FontManager.FontByDevice(14, defaultBoldFontName),
                FontTypeFace = defaultBoldFontName,
            };
            var progressBar = new MiracleProgressBar()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 10,
                WidthRequest = 100,
            };
            MiracleStackLayout progressLayout = new MiracleStackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0, 0, 10),
                Children =
                {
                    progressBar,
                    message
                },
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            // The progress area shows only while IsShowProgress is true. The bar reads the float
            // Progress property, which updateProgress sets.
            progressLayout.SetBinding(StackLayout.IsVisibleProperty, "IsShowProgress");
            message.SetBinding(MiracleLabel.TextProperty, "ProgressMessage");
            progressBar.SetBinding(ProgressBar.ProgressProperty, "Progress");
            #endregion

            #region login button

            // The button is drawn at 0.7 opacity. Its height is 50 on iOS and Android, and -1,
            // meaning no explicit request, on the third platform.
            var loginButton = new MiracleButton()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = Device.OnPlatform(50, 50, -1),
                TextColor = buttonTextColor,
                Font = FontManager.FontByDevice(14, defaultBoldFontName),
                FontTypeFace = defaultBoldFontName,
                Opacity = 0.7,
                StyleId = "loginButtonId",
                AutomationId = "loginButtonId",
            };

            MiracleStackLayout loginLayout = new MiracleStackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    loginButton
                },
                Padding = new Thickness(10, 10, 10, 10),
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            loginButton.SetBinding(MiracleButton.TextProperty, "LoginText");
            // The button gets both a bound Command (the model's Login property) and a Clicked
            // handler. If a command is set, the two both respond to the same tap.
            loginButton.SetBinding(MiracleButton.CommandProperty, "Login");
            loginLayout.SetBinding(StackLayout.IsVisibleProperty, "IsShowLogin");

            // The Clicked handler clears keepSpinning and calls the model's OnLogin callback.
            loginButton.Clicked += loginButton_Clicked;

            #endregion

            // The logo file path differs by platform: an Images/ path on iOS and Windows, and a
            // plain resource name on Android.
            var titleImage = new MiracleImage()
            {
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsClickable = false,
                Source = Device.OnPlatform(
                    ImageSource.FromFile("Images/page_logo.png"),
                    ImageSource.FromFile("page_logo"),
                    ImageSource.FromFile("Images/page_logo.png")),
                HeightRequest = 174,
                WidthRequest = 335,
            };
            // The order of these calls sets the vertical order on the page. The logo fills the
            // top, and the three status blocks use EndAndExpand, which pushes them toward the
            // bottom.
            pageLayout.Children.Add(titleImage);
            pageLayout.Children.Add(progressLayout);
            pageLayout.Children.Add(retryHLayout);
            pageLayout.Children.Add(loginLayout);
        }
        /// <summary>
        /// Stops the spinner flag, then runs whatever login callback ShowLogin last stored. If none
        /// was stored, nothing else happens.
        /// </summary>
        private void loginButton_Clicked(object sender, EventArgs e)
        {
            progressModel.keepSpinning = false;
            if (this.progressModel.OnLogin != null)
            {
                this.progressModel.OnLogin();
            }
        }
        /// <summary>
        /// Meant to be called from a background loading task. The two model updates are posted to
        /// the main thread because they change bound UI controls.
        /// </summary>
        public void updateProgress(float progress, string message)
        {
            // The message is set before the value, both inside one posted action, so the caption
            // and the bar change together.
            Device.BeginInvokeOnMainThread(() =>
            {
                progressModel.ProgressMessage = message;
                progressModel.Progress = progress;
            });
        }
        /// <summary>
        /// Turns to the status page and shows the progress again, as when a load starts anew.
        /// </summary>
        public void ChangeLoaderPage(bool showLoader)
        {
            progressModel.IsShowRetry = false;
            progressModel.IsShowProgress = showLoader;
            // Only when the loader is being shown does the carousel jump to the last child, the
            // page that holds the status controls. The Count check avoids indexing an empty
            // Children list.
            if (showLoader && Children.Count > 0)
                CurrentPage = Children[Children.Count - 1];
        }

        /// <summary>
        /// Switches the status area from progress to retry. The callbacks are stored first, then
        /// each button's visibility is derived from whether its callback is non-null, and finally
        /// the two areas are swapped.
        /// </summary>
        public void ShowRetry(string message, Action onRerty, Action onGoBack = null)
        {
            progressModel.RetryMessage = message;
            progressModel.OnRetry = onRerty;
            progressModel.OnGoBack = onGoBack;

            // For example, ShowRetry(msg, reload) without onGoBack shows only the retry button.
            // Passing null for onRerty and omitting onGoBack leaves only the status message
            // visible.
            progressModel.IsShowRetryBtn = onRerty != null;
            progressModel.IsShowBackBtn = onGoBack != null;
            progressModel.IsShowRetry = true;
            progressModel.IsShowProgress = false;
        }

        /// <summary>
        /// Stores the login callback and runs it immediately, rather than waiting for the login
        /// button. The same callback stays stored for a later button tap.
        /// </summary>
        public void ShowLogin(AppMetaDataDO metadata, string message, Action onLogin)
        {
            progressModel.OnLogin = onLogin;

            // Cleared here as well as in the button handler, so the flag is false whichever path
            // triggers login.
            progressModel.keepSpinning = false;

            // The check skips the call when onLogin is null. In that case the stored callback is
            // also null, and a later button tap does nothing.
            if (this.progressModel.OnLogin != null)
            {
                this.progressModel.OnLogin();
            }
        }

        // Progress Model
        public class ProgressModel : INotifyPropertyChanged
        {
            /// <summary>
            /// Raised by every bindable setter below with the property's own name. It is raised
            /// even when the new value equals the old one.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// A plain field, so changing it raises no notification and no control reacts to it. It
            /// is only read or written directly.
            /// </summary>
            public bool keepSpinning;

            /// <summary>
            /// Backing fields for the bindable properties; each one is set only through its
            /// property so that PropertyChanged fires.
            /// </summary>
            private Command retry;

            private Command login;

            private float progress = 0;

            private string progressMessage;

            private string retryMessage;

            /// <summary>
            /// Starts as the localized no-login message in upper case, so the login button has text
            /// before anything sets LoginText.
            /// </summary>
            private String loginText = appstart_message_nologin.ToUpper();

            /// <summary>
            /// All visibility flags start false; the page's constructor then turns IsShowProgress
            /// on.
            /// </summary>
            private bool isShowLogin = false;
            private bool isShowRetry = false;
            private bool isShowRetryBtn = false;
            private bool isShowBackBtn = false;
            private bool isShowProgress = false;

            /// <summary>
            /// Exposed for binding, though no control on this page binds to "Retry"; the retry
            /// button uses its Clicked handler.
            /// </summary>
            public Command Retry
            {
                get { return retry; }
                set
                {
                    retry = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Retry"));
                    }
                }
            }

            /// <summary>
            /// Bound to the login button's Command, so a Command assigned here runs on tap
            /// alongside the Clicked handler.
            /// </summary>
            public Command Login
            {
                get { return login; }
                set
                {
                    login = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Login"));
                    }
                }
            }

            /// <summary>
            /// Read by the progress bar, which uses a 0 to 1 scale, so values outside that range
            /// are drawn as empty or full.
            /// </summary>
            public float Progress
            {
                get { return progress; }
                set
                {
                    progress = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Progress"));
                    }

                }
            }

            public string ProgressMessage
            {
                get { return progressMessage; }
                set
                {
                    progressMessage = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("ProgressMessage"));
                    }

                }
            }

            /// <summary>
            /// Shown in the retry area's status label; ShowRetry sets it before making the area
            /// visible.
            /// </summary>
            public string RetryMessage
            {
                get { return retryMessage; }
                set
                {
                    retryMessage = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("RetryMessage"));
                    }
                }
            }

            /// <summary>
            /// Controls the whole login block; no method on the page sets it, so the block stays
            /// hidden unless outside code sets this property.
            /// </summary>
            public bool IsShowLogin
            {
                get { return isShowLogin; }
                set
                {
                    isShowLogin = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsShowLogin"));
                    }
                }
            }

            public bool IsShowRetry
            {
                get { return isShowRetry; }
                set
                {
                    isShowRetry = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsShowRetry"));
                    }
                }
            }

            public bool IsShowRetryBtn
            {
                get { return isShowRetryBtn; }
                set
                {
                    isShowRetryBtn = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsShowRetryBtn"));
                    }
                }
            }

            public bool IsShowBackBtn
            {
                get { return isShowBackBtn; }
                set
                {
                    isShowBackBtn = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsShowBackBtn"));
                    }
                }
            }


            /// <summary>
            /// Toggled by the constructor, ShowRetry, ChangeLoaderPage and both retry-area button
            /// handlers; it is usually false while IsShowRetry is true.
            /// </summary>
            public bool IsShowProgress
            {
                get { return isShowProgress; }
                set
                {
                    isShowProgress = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsShowProgress"));
                    }
                }
            }

            public string LoginText
            {
                get { return loginText; }
                set
                {
                    loginText = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("LoginText"));
                    }
                }
            }

            /// <summary>
            /// Plain callbacks with no change notification, since no control binds to them. The
            /// page's handlers invoke them directly after a null check.
            /// </summary>
            public Action OnRetry
            {
                get;
                set;
            }

            public Action OnGoBack
            {
                get;
                set;
            }
            public Action OnLogin
            {
                get;
                set;
            }

        }
    }
}

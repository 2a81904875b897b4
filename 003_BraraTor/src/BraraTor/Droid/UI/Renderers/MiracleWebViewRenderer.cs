/*
 * Renders MiracleWebView as a vertical native layout that stacks, from top to bottom, an "open
 * external" button, a horizontal page-progress bar, a row with back, spinner and forward, and an
 * Android WebView. The renderer builds this layout for each new element and forwards property
 * changes to it. CustomWebViewClient shows the spinner while a page loads and, when loading
 * finishes, runs a callback that refreshes the navigation buttons. MyWebChromeClient replaces
 * JavaScript alert, confirm and prompt with native dialogs and reports progress; at 100 the layout
 * runs the element's script. HTTP auth is answered from element credentials, then stored
 * credentials, then a login dialog that saves what the user enters through AppController.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using BraraTor.Data.DO;
using BraraTor.Droid.UI.Renderers.Support;
using BraraTor.Logging;
using BraraTor.UI.Controls;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using App = Android.App.Application;
using AppController = BraraTor.BL.AppController;
using AlertDialog = Android.App.AlertDialog;
using Button = Android.Widget.Button;
using Color = Android.Graphics.Color;
using Exception = System.Exception;
using ProgressBar = Android.Widget.ProgressBar;
using WebView = Android.Webkit.WebView;

[assembly: ExportRenderer(typeof(MiracleWebView), typeof(BraraTor.Droid.UI.Renderers.MiracleWebViewRenderer))]
namespace BraraTor.Droid.UI.Renderers
{
    public class MiracleWebViewRenderer : ViewRenderer<MiracleWebView, LinearLayout>
    {
        /// <summary>
        /// Shared by every renderer instance; CustomWebViewClient reads and saves HTTP auth
        /// credentials through it, and ShowAuthDialog fetches it again if it is null.
        /// </summary>
        private static AppController appController = AppController.GetInstance();

        /// <summary>
        /// Constructor and necessary methods and classes
        /// </summary>
        /// <param name="context"></param>
        public MiracleWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<MiracleWebView> e)
        {
            base.OnElementChanged(e);

            // The old native control is disposed when the element is replaced; WebBrowsers.Dispose
            // also disposes its WebView and unhooks the top bar click.
            if (e.OldElement != null && Control != null)
                Control.Dispose();

            /** Initialize subview of web view  **/
            if (e.NewElement != null)
            {
                // Building WebBrowsers already starts loading element.Source, because its
                // constructor ends with Navigate.
                WebBrowsers webBrowsers = new WebBrowsers(Context, Element);
                SetNativeControl(webBrowsers);
            }
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // The cast expects the native control to be the WebBrowsers set in OnElementChanged.
            if (Control != null)
                (Control as WebBrowsers).OnElementPropertyChanged(sender, e);
        }

        public class MyWebChromeClient : WebChromeClient
        {
            private Context context;
            private System.Action<int> progressAction;

            public MyWebChromeClient(Context context, System.Action<int> progressAction)
            {
                this.context = context;
                this.progressAction = progressAction;

            }

            /// <summary>
            /// Returning true tells the WebView the alert is handled here; page script waits until
            /// result is confirmed, and the dialog cannot be cancelled, so Ok is its only way out.
            /// </summary>
            public override bool OnJsAlert(WebView view, string url, string message, JsResult result)
            {
                AlertDialog.Builder alrt = new AlertDialog.Builder(context);
                alrt.SetTitle("Alert");
                alrt.SetMessage(message);
                alrt.SetPositiveButton("Ok", (sender, args) =>
                {
                    result.Confirm();
                });
                alrt.SetCancelable(false);
                alrt.Create();
                alrt.Show();

                return true;
            }

            /// <summary>
            /// Ok maps to Confirm and Cancel to Cancel, so the page's confirm() returns true or
            /// false.
            /// </summary>
            public override bool OnJsConfirm(WebView view, string url, string message, JsResult result)
            {
                AlertDialog.Builder alrt = new AlertDialog.Builder(context);
                alrt.SetTitle("Alert");
                alrt.SetMessage(message);
                alrt.SetPositiveButton("Ok", (sender, args) =>
                {
                    result.Confirm();
                });

                alrt.SetNegativeButton("Cancel", (sender, args) =>
                {
                    result.Cancel();
                });
                alrt.SetCancelable(false);
                alrt.Create();
                alrt.Show();
                return true;
            }

            /// <summary>
            /// The text typed into the EditText, which starts at the page's default value, is
            /// returned to the page's prompt() on Ok.
            /// </summary>
            public override bool OnJsPrompt(WebView view, string url, string message, string defaultValue, JsPromptResult result)
            {
                AlertDialog.Builder alrt = new AlertDialog.Builder(context);
                alrt.SetTitle("Alert");
                alrt.SetMessage(message);
                var input = new EditText(context);
                input.Text = defaultValue;
                alrt.SetView(input);
                alrt.SetPositiveButton("Ok", (sender, args) =>
                {
                    result.Confirm(input.Text);
                });

                alrt.SetNegativeButton("Cancel", (sender, args) =>
                {
                    result.Cancel();
                });
                alrt.SetCancelable(false);
                alrt.Create();
                alrt.SetOnCancelListener(new ProgressDialogCancel(context, Android.App.Application.Context as Android.App.Activity));
                alrt.Show();
                return true;
            }

            /// <summary>
            /// Receives the page load progress from 0 to 100 and hands it to the progress callback
            /// set up in the WebBrowsers constructor.
            /// </summary>
            public override void OnProgressChanged(WebView view, int newProgress)
            {
                progressAction.Invoke(newProgress);
            }

            public void onReceivedTitle(WebView view, string title)
            {
                base.OnReceivedTitle(view, title);
            }

        }

        /// <summary>
        /// Dialog cancel listener that calls OnBackPressed on the given activity, or on the context
        /// if that is an Activity; when neither is an Activity it does nothing.
        /// </summary>
        public class ProgressDialogCancel : Java.Lang.Object, Android.Content.IDialogInterfaceOnCancelListener
        {
            private Android.Content.Context _context;
            private readonly Android.App.Activity _activity;

            public ProgressDialogCancel(Android.Content.Context context, Android.App.Activity activity)
            {
                _context = context;
                _activity = activity;
            }

            /// <summary>
            /// The null-conditional makes the call a no-op when no Activity is available.
            /// </summary>
            public void OnCancel(Android.Content.IDialogInterface dialog)
            {
                (_activity ?? _context as Android.App.Activity)?.OnBackPressed();
            }
        }

        /// <summary>
        /// The progressBar given here is the indeterminate spinner from the navigation row, not the
        /// horizontal bar, and action is the navigation-button refresh from the WebBrowsers
        /// constructor.
        /// </summary>
        public class CustomWebViewClient : WebViewClient
        {
            private ProgressBar progressBar;
            private System.Action action;
            private Context context;
            private MiracleWebView element;

            public CustomWebViewClient(Context context, System.Action action, MiracleWebView element, ProgressBar progressBar)
            {
                this.context = context;
                this.action = action;
                this.element = element;
                this.progressBar = progressBar;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                // Zero alpha together with Invisible hides the spinner while keeping its slot in
                // the row.
                progressBar.Alpha = 0;
                progressBar.Visibility = ViewStates.Invisible;
                action.Invoke(); // this will execute any OnPageFinished Method from external class
            }

            public override void OnPageStarted(WebView view, string url, Bitmap favicon)
            {
                progressBar.Alpha = 1;
                progressBar.Visibility = ViewStates.Visible;
            }

            /// <summary>
            /// Asks for credentials in two stacked EditTexts; combining ClassText with
            /// TextVariationPassword masks the password field.
            /// </summary>
            private void ShowAuthDialog(WebView view, HttpAuthHandler handler, string host, string realm, string message = null)
            {
                var layout = new LinearLayout(context);
                var username = new EditText(context);
                var password = new EditText(context);

                username.Hint = "username";
                password.Hint = "password";
                password.InputType = Android.Text.InputTypes.TextVariationPassword | Android.Text.InputTypes.ClassText;
                layout.Orientation = Orientation.Vertical;
                layout.AddView(username);
                layout.AddView(password);

                AlertDialog.Builder builder = new AlertDialog.Builder(context);
                builder.SetTitle("Login");
                builder.SetMessage(message ?? "User Credentials Required");
                builder.SetView(layout);

                builder.SetPositiveButton("Login", (sender, _args) =>
                {
                    if (appController == null)
                    {
                        appController = AppController.GetInstance();
                    }
                    // Saving under view.Url lets a later request for the same URL find the
                    // credentials through GetHTTPAuthCredentials without asking again. The
                    // WebView's own host and realm store is filled too, before the handler
                    // proceeds.
                    appController.SaveHTTPAuthCredentials(username.Text, password.Text, view.Url);
                    view.SetHttpAuthUsernamePassword(host, realm, username.Text, password.Text);
                    handler.Proceed(username.Text, password.Text);
                    builder.Dispose();
                });

                builder.SetNegativeButton("Cancel", (sender, _args) =>
                {
                    handler.Cancel();
                    builder.Dispose();
                });

                builder.Create();
                builder.SetOnCancelListener(new ProgressDialogCancel(context, Android.App.Application.Context as Android.App.Activity));
                builder.Show();
            }

            /// <summary>
            /// UseHttpAuthUsernamePassword is false when the server has already rejected the stored
            /// credentials for this request, so the else branch asks again with a retry message.
            /// </summary>
            public override void OnReceivedHttpAuthRequest(WebView view, HttpAuthHandler handler, string host, string realm)
            {
                if (view != null && handler.UseHttpAuthUsernamePassword())
                {
                    WebViewCredentialsDO credentials;
                    // Credentials set on the element take priority when either field is set, even
                    // if the other field is null.
                    if (element.UserName != null || element.Password != null)
                    {
                        credentials = new WebViewCredentialsDO()
                        {
                            UserName = element.UserName,
                            Password = element.Password
                        };
                    }
                    else
                    {
                        //get from local storage if exists
                        credentials = appController.GetHTTPAuthCredentials(view.Url);
                    }

                    // When nothing is stored for this URL, a second lookup is made with a null URL
                    // before falling back to the dialog.
                    if (credentials == null)
                    {
                        credentials = appController.GetHTTPAuthCredentials(null);
                    }
                    if (credentials == null)
                    {
                        ShowAuthDialog(view, handler, host, realm, null);
                    }
                    else
                    {
                        //use passed credentials to view
                        handler.Proceed(credentials.UserName, credentials.Password);
                    }
                }
                else
                {
                    string message = "Username or Password is incorrect. Please try again! (Hint: Try using 'yourdomain\\' prefix with the username)";
                    ShowAuthDialog(view, handler, host, realm, message);
                }
            }

            /// <summary>
            /// Shows a "Log In" notice whose two buttons only dispose the builder; nothing is
            /// passed to the page.
            /// </summary>
            public override void OnReceivedLoginRequest(WebView view, string realm, string account, string args)
            {
                AlertDialog.Builder alrt = new AlertDialog.Builder(context);
                alrt.SetTitle("Alert");
                alrt.SetMessage("Log In");
                alrt.SetPositiveButton("Ok", (sender, _args) =>
                {
                    alrt.Dispose();
                });

                alrt.SetNegativeButton("Cancel", (sender, _args) =>
                {
                    alrt.Dispose();
                });
                alrt.SetCancelable(false);
                alrt.Create();
                alrt.Show();
                alrt.SetOnCancelListener(new ProgressDialogCancel(context, Android.App.Application.Context as Android.App.Activity));
                alrt.Show();
            }
        }

        /// <summary>
        /// Class of MiracleWebView properties
        /// </summary>
        public class WebBrowsers : LinearLayout
        {
            private Button backButton;
            private Button forwardButton;
            private WebView webView;
            private Button topBar;
            private ProgressBar progressBar;
            private ProgressBar indeterminateProgress;
            private LinearLayout webViewController;
            private MiracleWebView element;
            private Context context;

            /// <summary>
            /// Order matters: the buttons start disabled, the top bar exists before it is themed,
            /// and Navigate runs only after every child view is added.
            /// </summary>
            public WebBrowsers(Context context, MiracleWebView miracleWebView) : base(context)
            {
                this.context = context;
                element = miracleWebView;
                this.Orientation = Orientation.Vertical;

                backButton = GetNavigationButton(miracleWebView.BackButtonText, false, new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent, 0.4f) { Gravity = GravityFlags.Left }, miracleWebView.BackButtonBackgroundColor.ToAndroid());
                forwardButton = GetNavigationButton(miracleWebView.ForwardkButtonText, false, new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent, 0.4f) { Gravity = GravityFlags.Right }, miracleWebView.ForwardButtonBackgroundColor.ToAndroid());

                // Each list holds the enabled color at index 0 and the disabled color, White, at
                // index 1.
                SetButtonTextColorOnDisabled(backButton, forwardButton, new List<Android.Graphics.Color>() { miracleWebView.BackButtonTextColor.ToAndroid(), Android.Graphics.Color.White }, new List<Android.Graphics.Color>() { miracleWebView.ForwardButtonTextColor.ToAndroid(), Android.Graphics.Color.White });
                progressBar = GetProgressBar();
                indeterminateProgress = GetIndeterminateProgress();
                topBar = new Button(context);

                topBar.Click += topBar_Click;
                SetTopBarTheme();
                ToggleTopBar();

                // Page-finished callback: the buttons are enabled from the WebView's history and
                // then recolored. The null check covers calls made before GetWebView's result is
                // stored in the field.
                webView = GetWebView(() =>
                {
                    if (webView != null)
                    {
                        backButton.Enabled = webView.CanGoBack();
                        forwardButton.Enabled = webView.CanGoForward();
                        SetButtonTextColorOnDisabled(backButton, forwardButton, new List<Android.Graphics.Color>() { miracleWebView.BackButtonTextColor.ToAndroid(), Android.Graphics.Color.White }, new List<Android.Graphics.Color>() { miracleWebView.ForwardButtonTextColor.ToAndroid(), Android.Graphics.Color.White });
                    }
                }, (int progress) =>
                {
                    // At 100 the alpha drops to 0, so the bar stays visible for layout but can no
                    // longer be seen.
                    progressBar.Visibility = ViewStates.Visible;
                    progressBar.Alpha = progress == 100 ? 0 : 1;
                    progressBar.Progress = progress;
                    if (progress == 100)
                    {
                        // The script run is queued back onto the main thread because
                        // EvaluateJavascript must be called on the UI thread; its result callback
                        // ignores the value.
                        Task.Run(() =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                if (webView != null)
                                {
                                    webView.EvaluateJavascript(element.AutoLoginCssQalifierScript, new CallBackJavaScript((string r) =>
                                    {
                                    }));
                                }
                            });
                        });
                    }
                }, indeterminateProgress);


                backButton.Click += (sender, e) => { webView.GoBack(); };

                forwardButton.Click += (sender, e) => { webView.GoForward(); };
                // The row holds back, spinner and forward in that order, each with layout weight
                // 0.4.
                webViewController = GetWebViewController(new List<Android.Views.View>() { backButton, indeterminateProgress, forwardButton });

                // Adding the views in this order stacks them from top to bottom in the vertical
                // layout.
                this.AddView(topBar);
                this.AddView(progressBar);
                this.AddView(webViewController);
                this.AddView(webView);
                Navigate();
            }

            public void ToggleTopBar()
            {
                // Gone, unlike Invisible, also frees the bar's space in the layout.
                topBar.Visibility = element.ShowOpenExternal ? ViewStates.Visible : ViewStates.Gone;
            }
            private static Logger log = Logger.GetInstance("WebBrowsers");

            /// <summary>
            /// When an icon is set, the colors and text are applied only after the image load
            /// completes; without an icon everything is applied at once.
            /// </summary>
            private async void SetTopBarTheme()
            {
                if (element.OpenExternalIcon != null)
                {
                    var handlerIcon = element.OpenExternalIcon.GetHandler();
                    var image = await handlerIcon.LoadImageAsync(element.OpenExternalIcon, context);

                    var openExternalIcon = new BitmapDrawable(image);
                    // SetCompoundDrawables draws the drawable at its Bounds, so a 30 by 30 pixel
                    // box is set here.
                    openExternalIcon.Bounds = new Android.Graphics.Rect(0, 0, 30, 30);
                    topBar.SetCompoundDrawables(openExternalIcon, null, null, null);
                }

                topBar.SetBackgroundColor(element.OpenExternalBackgroundColor.ToAndroid());
                topBar.SetTextColor(element.OpenExternalTextColor.ToAndroid());
                topBar.Text = element.OpenExternalMessage;
            }

            private void topBar_Click(object sender, EventArgs e)
            {
                if (element.Source != null)
                {
                    try
                    {
                        // An invalid Source.Url makes the Uri constructor throw; the exception is
                        // caught and logged, and nothing is opened.
                        Device.OpenUri(new Uri(element.Source.Url));
                    }
                    catch (Exception ex)
                    {
                        log.error($"Unable to open web view as url is invalid. URL = {element.Source?.ToString()}", ex);
                    }
                }

            }

            /// <summary>
            /// progressAction is the page-finished callback, progressStatus receives load progress,
            /// and IndeterminateProgress is the spinner that CustomWebViewClient shows and hides.
            /// </summary>
            private WebView GetWebView(System.Action progressAction, System.Action<int> progressStatus, ProgressBar IndeterminateProgress)
            {
                WebView webView = new WebView(context);
                webView.Settings.JavaScriptEnabled = true;
                webView.Settings.JavaScriptCanOpenWindowsAutomatically = true;
                webView.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
                webView.SetWebViewClient(new CustomWebViewClient(context, progressAction, element, IndeterminateProgress));

                webView.SetWebChromeClient(new MyWebChromeClient(context, progressStatus));
                webView.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                return webView;
            }

            private void Navigate()
            {
                // Runs both at construction and on each Source change; with any of the three null,
                // nothing is loaded.
                if (webView != null && element != null && element.Source != null)
                {
                    webView.LoadUrl(element.Source.Url);
                }
            }

            private Button GetNavigationButton(string text, bool isEnabled, LinearLayout.LayoutParams layoutParams, Color backColor)
            {
                Button button = new Button(context);
                button.SetText(text, TextView.BufferType.Normal);
                button.SetBackgroundColor(backColor);
                button.Enabled = isEnabled;
                button.LayoutParameters = layoutParams;
                return button;
            }

            /// <summary>
            /// Index 0 of each list is used when that button is enabled and index 1 when it is
            /// disabled, so each list needs two entries.
            /// </summary>
            private void SetButtonTextColorOnDisabled(Button backButton, Button forwardButton, List<Android.Graphics.Color> backButtonTextColors, List<Android.Graphics.Color> forwardButtonTextColors)
            {
                if (backButton.Enabled)
                {
                    backButton.SetTextColor(backButtonTextColors[0]);
                }
                else
                {
                    backButton.SetTextColor(backButtonTextColors[1]);
                }

                if (forwardButton.Enabled)
                {
                    forwardButton.SetTextColor(forwardButtonTextColors[0]);
                }
                else
                {
                    forwardButton.SetTextColor(forwardButtonTextColors[1]);
                }
            }

            private LinearLayout GetWebViewController(List<Android.Views.View> views)
            {
                LinearLayout linearLayout = new LinearLayout(context);
                // A white horizontal row sized to its content, holding the given views in list
                // order.
                linearLayout.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent) { Gravity = GravityFlags.Top };
                linearLayout.Orientation = Orientation.Horizontal;
                linearLayout.SetBackgroundColor(Android.Graphics.Color.White);
                views.ForEach(view =>
                {
                    linearLayout.AddView(view);
                });
                return linearLayout;
            }

            private ProgressBar GetIndeterminateProgress()
            {
                // The spinner starts invisible with zero alpha; CustomWebViewClient shows it when
                // a page starts.
                return new ProgressBar(context, null, Android.Resource.Attribute.ProgressBarStyle)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent, 0.4f) { Gravity = GravityFlags.Center },
                    Indeterminate = true,
                    Alpha = default,
                    Visibility = ViewStates.Invisible
                };
            }

            private ProgressBar GetProgressBar()
            {
                // The horizontal bar starts at progress 0 and zero alpha, so it cannot be seen
                // until the first progress report.
                return new ProgressBar(context, null, Android.Resource.Attribute.ProgressBarStyleHorizontal)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent) { Gravity = GravityFlags.Top },
                    Progress = 0,
                    Alpha = default
                };
            }

            internal void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // The branches are exclusive, so each change runs at most one update; any of the
                // four theme properties rebuilds the whole top bar theme.
                if (e.PropertyName == MiracleWebView.SourceProperty.PropertyName)
                {
                    Navigate();
                }
                else if (e.PropertyName == MiracleWebView.ShowOpenExternalProperty.PropertyName)
                {
                    ToggleTopBar();
                }
                else if (e.PropertyName == MiracleWebView.OpenExternalBackgroundColorProperty.PropertyName ||
                    e.PropertyName == MiracleWebView.OpenExternalIconProperty.PropertyName ||
                    e.PropertyName == MiracleWebView.OpenExternalMessageProperty.PropertyName ||
                    e.PropertyName == MiracleWebView.OpenExternalTextColorProperty.PropertyName)
                {
                    SetTopBarTheme();
                }
            }

            /// <summary>
            /// The base dispose runs first. The WebView reference and element are then cleared, so
            /// callbacks that check them for null stop acting.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
                webView.Dispose();
                webView = null;
                topBar.Click -= topBar_Click;
                element = null;
            }
        }
    }
    /// <summary>
    /// Adapts a managed Action&lt;string&gt; to the Java IValueCallback that EvaluateJavascript
    /// expects.
    /// </summary>
    class CallBackJavaScript : Java.Lang.Object, IValueCallback
    {
        private System.Action<string> _callback;

        public CallBackJavaScript(System.Action<string> callback)
        {
            _callback = callback;
        }

        public void OnReceiveValue(Java.Lang.Object value)
        {
            // The Java value is turned into a string before the callback gets it; without a
            // callback the value is dropped.
            if (_callback != null)
                _callback(Convert.ToString(value));
        }
    }
}

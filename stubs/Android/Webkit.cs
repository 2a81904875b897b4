// Stands in for the Android host: Mono.Android's Android.Webkit. Plain: no browser engine. A web view keeps
// its history of loaded addresses and tells its clients that each page started, progressed and finished;
// it runs no script.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.StandIn;
using Android.Views;

namespace Android.Webkit
{
    public interface IValueCallback : IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public sealed class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }

        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
    }

    public class WebView : ViewGroup
    {
        readonly List<string> history = new List<string>();
        readonly Dictionary<string, string[]> credentials = new Dictionary<string, string[]>();
        int index = -1;
        WebViewClient client = new WebViewClient();
        WebChromeClient chrome = new WebChromeClient();

        public WebView(Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();

        public ScrollbarStyles ScrollBarStyle { get; set; }

        public string Url => index >= 0 ? history[index] : null;

        public void SetWebViewClient(WebViewClient client) => this.client = client;

        public void SetWebChromeClient(WebChromeClient client) => chrome = client;

        public void LoadUrl(string url)
        {
            history.RemoveRange(index + 1, history.Count - index - 1);
            history.Add(url);
            index++;
            Navigated();
        }

        public bool CanGoBack() => index > 0;

        public bool CanGoForward() => index < history.Count - 1;

        public void GoBack()
        {
            if (CanGoBack())
            {
                index--;
                Navigated();
            }
        }

        public void GoForward()
        {
            if (CanGoForward())
            {
                index++;
                Navigated();
            }
        }

        void Navigated()
        {
            var url = Url;
            Host.Post(() =>
            {
                client.OnPageStarted(this, url, null);
                chrome.OnProgressChanged(this, 100);
                client.OnPageFinished(this, url);
            });
        }

        /// <summary>No script engine: the callback gets null, as for a script that yields nothing.</summary>
        public void EvaluateJavascript(string script, IValueCallback resultCallback) => Host.Post(() => resultCallback?.OnReceiveValue(null));

        public void SetHttpAuthUsernamePassword(string host, string realm, string username, string password) => credentials[host + "/" + realm] = new[] { username, password };
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }

        public virtual void OnPageFinished(WebView view, string url) { }

        public virtual void OnReceivedHttpAuthRequest(WebView view, HttpAuthHandler handler, string host, string realm) => handler.Cancel();

        public virtual void OnReceivedLoginRequest(WebView view, string realm, string account, string args) { }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual bool OnJsAlert(WebView view, string url, string message, JsResult result) => false;

        public virtual bool OnJsConfirm(WebView view, string url, string message, JsResult result) => false;

        public virtual bool OnJsPrompt(WebView view, string url, string message, string defaultValue, JsPromptResult result) => false;

        public virtual void OnProgressChanged(WebView view, int newProgress) { }

        public virtual void OnReceivedTitle(WebView view, string title) { }
    }

    public class JsResult : Java.Lang.Object
    {
        public bool? Confirmed { get; private set; }

        public void Confirm() => Confirmed = true;

        public void Cancel() => Confirmed = false;
    }

    public class JsPromptResult : JsResult
    {
        /// <summary>
        /// The text is dropped in this stub; on Android it goes back to the page as the prompt's
        /// answer.
        /// </summary>
        public void Confirm(string result) => Confirm();
    }

    public class HttpAuthHandler : Java.Lang.Object
    {
        public bool UseHttpAuthUsernamePassword() => false;

        public void Proceed(string username, string password) { }

        public void Cancel() { }
    }

    public sealed class MimeTypeMap : Java.Lang.Object
    {
        /// <summary>
        /// Only these extensions are known in this stub; Android's map knows many more, so other
        /// extensions give null here where Android would give a type.
        /// </summary>
        static readonly Dictionary<string, string> types = new Dictionary<string, string>
        {
            ["pdf"] = "application/pdf", ["txt"] = "text/plain", ["html"] = "text/html", ["png"] = "image/png",
            ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg", ["gif"] = "image/gif", ["mp4"] = "video/mp4",
        };

        MimeTypeMap() { }

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        /// <summary>The type of an extension given without its dot; null when unknown.</summary>
        public string GetMimeTypeFromExtension(string extension) => extension != null && types.TryGetValue(extension.ToLowerInvariant(), out var type) ? type : null;
    }
}

/*
 * Displays the given address in a web view that fills the page, with the title set on the page.
 */
using BraraTor.UI.Pages.Base;
using Xamarin.Forms;

namespace BraraTor.UI.Pages
{
    /// <summary>
    /// Shows a web page under the given title.
    /// </summary>
    public class WebviewPage : MiracleContentPage
    {
        public WebviewPage(string url, string title)
        {
            Title = title;
            // The string url becomes a web view source through the implicit conversion
            // Xamarin.Forms defines.
            Content = new WebView
            {
                Source = url,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "webViewId"
            };
        }
    }
}

using BraraTor.UI.Theme;
using BraraTor.UI.Utils;
using System;
using Xamarin.Forms;

namespace BraraTor.UI.Pages.Base
{
    /// <summary>
    /// Exposes the current theme; disposal passes every child screen to DisposePage.
    /// </summary>
    public class MiracleCarouselPage : CarouselPage, IDisposable
    {
        public AppTheme T { get { return AppTheme.Current; } }

        public void Dispose()
        {
            foreach (var page in this.Children)
            {
                this.DisposePage(page);
            }
        }
    }
}

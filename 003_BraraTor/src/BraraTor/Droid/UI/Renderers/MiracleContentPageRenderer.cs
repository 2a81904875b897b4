/*
 * Registers an Android page renderer that paints MiracleContentPage's background image scaled to
 * the page size. OnElementChanged stores the page, looks up the activity's content view and clears
 * the action bar icon. OnElementPropertyChanged reloads the image when the size, image or
 * alignment changes, getting a loader from GetHandler and reshaping the bitmap in LoadBitmapAsync
 * according to BackgroundImageStretch.
 */
[assembly: Xamarin.Forms.ExportRenderer(typeof(BraraTor.UI.Pages.Base.MiracleContentPage), typeof(BraraTor.Droid.UI.Renderers.MiracleContentPageRenderer))]
namespace BraraTor.Droid.UI.Renderers
{
    using System.ComponentModel;
    using System.Threading;
    using System.Threading.Tasks;
    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Views;
    using BraraTor.Droid.UI.Renderers.Support;
    using BraraTor.UI.Pages.Base;
    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;
    using AImageSourceHandler = Xamarin.Forms.Platform.Android.FileImageSourceHandler;
    using AView = Android.Views.View;

    public class MiracleContentPageRenderer : PageRenderer
    {
        private AView rootView;
        private MiracleContentPage page;
        /// <summary>
        /// Size, truncated to whole units, at which the last load was started.
        /// </summary>
        private int lastWidth;
        private int lastHeight;

        public MiracleContentPageRenderer(Context context) : base(context)
        {
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            Cleanup();
        }

        private void Cleanup()
        {
            page = null;
            rootView = null;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);

            page = (MiracleContentPage)e.NewElement;
            var src = page.BackgroundImageSource;
            var activity = this.Context as Android.App.Activity;
            rootView = activity.FindViewById(Android.Resource.Id.Content);
            RemoveAppIconFromActionBar();
        }

        private void RemoveAppIconFromActionBar()
        {
            // Any exception, such as the activity having no action bar, is swallowed so page setup
            // continues.
            try
            {
                ((Android.App.Activity)Context).ActionBar.SetIcon((int)Android.Graphics.Color.Transparent);
            }
            catch
            {
            }
        }

        /// <summary>
        /// A reload happens only when the width is positive and either the size differs from the
        /// last load or the image or its alignment changed. The size is stored before the await,
        /// so repeated size events at that size start no
        /// second load. For example, 360x0 stores the size but loads nothing; a later 360x640
        /// differs and loads.
        /// </summary>
        protected override async void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Page.BackgroundImageProperty.PropertyName ||
               e.PropertyName == MiracleContentPage.BackgroundImageAlignProperty.PropertyName ||
                e.PropertyName == VisualElement.WidthProperty.PropertyName ||
                e.PropertyName == VisualElement.HeightProperty.PropertyName)
            {
                // The cast truncates, so widths of 360.2 and 360.9 both count as 360 and start no
                // new load.
                var nw = (int)page.Width;
                var nh = (int)page.Height;
                if (nw > 0)
                {
                    if (lastWidth != nw || lastHeight != nh ||
                        e.PropertyName == Page.BackgroundImageProperty.PropertyName ||
                        e.PropertyName == MiracleContentPage.BackgroundImageAlignProperty.PropertyName)
                    {
                        if (page.BackgroundImageSource != null)
                        {
                            // The size is recorded only when an image source exists, so a size
                            // change with no image leaves the last values in place.
                            lastWidth = nw;
                            lastHeight = nh;
                            var btm = await LoadBitmapAsync(page.BackgroundImageSource);
                            if (btm != null)
                            {
                                // A null result leaves the previous background unchanged.
                                Background = new BitmapDrawable(btm);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null unless both page dimensions are positive. After the await, page is
        /// re-checked because Dispose may have cleared it meanwhile. Fill returns the bitmap
        /// unscaled for the drawable to stretch, while AspectFill and AspectFit are resized by
        /// ImageUtils to the page size using the alignment, and AspectFit also uses the letterbox
        /// color.
        /// </summary>
        private async Task<Bitmap> LoadBitmapAsync(ImageSource source)
        {
            if (this.page.Width > 0 && this.page.Height > 0)
            {
                // A default CancellationToken can never be cancelled, so the load always runs to
                // completion.
                Bitmap btm = await GetHandler(source).LoadImageAsync(source, this.Context, new CancellationToken());
                if (this.page == null)
                {
                    return null;
                }

                if (btm != null)
                {
                    if (page.BackgroundImageStretch != Aspect.Fill)
                    {
                        if (this.page.BackgroundImageStretch == Aspect.AspectFill)
                        {
                            btm = await ImageUtils.FillWithAspect(btm, (float)this.page.Width, (float)this.page.Height, this.page.BackgroundImageAlign);
                        }
                        else if (this.page.BackgroundImageStretch == Aspect.AspectFit)
                        {
                            btm = await ImageUtils.FitWithAspect(btm, (float)this.page.Width, (float)this.page.Height, page.BackgroundImageAlign, page.BackgroundLetterBoxColor);
                        }
                    }
                }

                return btm;
            }

            return null;
        }

        /// <summary>
        /// Picks a loader by source type: a URI source uses ImageLoaderSourceHandler, a file source
        /// uses the platform FileImageSourceHandler, and a stream source uses
        /// StreamImagesourceHandler. Any other ImageSource type yields null.
        /// </summary>
        internal static IImageSourceHandler GetHandler(ImageSource source)
        {
            IImageSourceHandler returnValue = null;

            if (source is UriImageSource)
            {
                returnValue = new ImageLoaderSourceHandler();
            }
            else if (source is FileImageSource)
            {
                returnValue = new AImageSourceHandler();
            }
            else if (source is StreamImageSource)
            {
                returnValue = new StreamImagesourceHandler();
            }

            return returnValue;
        }
    }
}

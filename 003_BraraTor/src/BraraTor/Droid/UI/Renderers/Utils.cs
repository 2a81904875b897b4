using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AImageSourceHandler = Xamarin.Forms.Platform.Android.FileImageSourceHandler;

namespace BraraTor.Droid.UI.Renderers
{
    public static class Utils
    {
        /// <summary>
        /// Chooses the handler by source type. Any other type gives null.
        /// </summary>
        public static IImageSourceHandler GetHandler(this ImageSource source)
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

        /// <summary>
        /// An array cannot shrink, so every slot is set to its default; the array keeps its
        /// length. Lists are emptied by BraraTor.CollectionExtensions.RemoveAll.
        /// </summary>
        public static void RemoveAll<T>(this T[] array)
        {
            System.Array.Clear(array, 0, array.Length);
        }
    }
}

using System.Collections.Generic;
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
        /// Empties the list.
        /// </summary>
        public static void RemoveAll<T>(this List<T> list)
        {
            list.Clear();
        }

        /// <summary>
        /// Sets every slot of the array to its default; the array keeps its length.
        /// </summary>
        public static void RemoveAll<T>(this T[] array)
        {
            System.Array.Clear(array, 0, array.Length);
        }
    }
}

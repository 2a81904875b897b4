using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BraraTor.Droid.UI.Renderers
{
    public static class Utils
    {
        /// <summary>
        /// The page renderer's choice of handler by source type.
        /// </summary>
        public static IImageSourceHandler GetHandler(this ImageSource source)
        {
            return MiracleContentPageRenderer.GetHandler(source);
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

/*
 * Loads typefaces from the app's asset fonts folder by face name and caches each successful load
 * in a static dictionary shared by every caller.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;

namespace BraraTor.Droid.UI.Renderers.Support
{
    public class DroidFontManager
    {
        /// <summary>
        /// The font cache.
        /// </summary>
        private static Dictionary<string, Typeface> fontCache = new Dictionary<string, Typeface>();


        /// <summary>
        /// Gets the font.
        /// </summary>
        /// <returns>Typeface.</returns>
        /// <param name="context">Context.</param>
        /// <param name="fontFace">Font face.</param>
        public static Typeface GetFont(Context context, string fontFace)
        {
            // Each face name is loaded from assets once and served from the cache on later calls.
            if (DroidFontManager.fontCache.ContainsKey(fontFace))
                return DroidFontManager.fontCache[fontFace];
            try
            {
                Typeface typeface;
                // The face name maps to an asset path, e.g. "Roboto" becomes "fonts/Roboto.ttf".
                DroidFontManager.fontCache[fontFace] = typeface = Typeface.CreateFromAsset(context.Assets, "fonts/" + fontFace + ".ttf");
                return typeface;
            }
            catch { return Typeface.Default; }
        }
    }
}

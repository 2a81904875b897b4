/*
 * Caches Android typefaces by font family and attributes in a replaceable shared cache, and
 * converts Forms fonts to typefaces through it. ToExtendedTypeface checks the cache first, and
 * only on a miss loads an asset font or a system family and then stores the result.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content.Res;
using Android.Util;
using Android.Widget;
using Java.Lang;
using BraraTor.Droid.UI.Renderers.Support;
using BraraTor.UI;
using Xamarin.Forms;

namespace BraraTor.Droid.UI
{
    public static class TypefaceCache
    {
        private static ITypefaceCache _sharedCache;

        /// <summary>
        /// Created lazily on first read; assigning a new cache purges the old one when it is the
        /// default implementation.
        /// </summary>
        public static ITypefaceCache SharedCache
        {
            get
            {
                if (_sharedCache == null)
                {
                    _sharedCache = new DefaultTypefaceCache();
                }
                return _sharedCache;
            }
            set
            {
                if (_sharedCache != null && _sharedCache.GetType() == typeof(DefaultTypefaceCache))
                {
                    ((DefaultTypefaceCache)_sharedCache).PurgeCache();
                }
                _sharedCache = value;
            }
        }
    }

    public class DefaultTypefaceCache : ITypefaceCache
    {
        /// <summary>
        /// One typeface per key; storing the same key again replaces the entry.
        /// </summary>
        private Dictionary<string, Typeface> _cacheDict = new Dictionary<string, Typeface>();

        public Typeface RetrieveTypeface(string key)
        {
            Typeface typeface;
            // Returns null on a miss, which ToExtendedTypeface treats as a cache miss.
            return _cacheDict.TryGetValue(key, out typeface) ? typeface : null;
        }

        public void StoreTypeface(string key, Typeface typeface)
        {
            _cacheDict[key] = typeface;
        }

        public void RemoveTypeface(string key)
        {
            _cacheDict.Remove(key);
        }

        public void PurgeCache()
        {
            // Replaces the dictionary instead of clearing it.
            _cacheDict = new Dictionary<string, Typeface>();
        }
    }

    public static class FontExtensions
    {
        /// <summary>
        /// The font's family from the app's assets ("fonts/&lt;family&gt;.ttf") when it holds one, else
        /// the system family in the font's bold and italic style; kept in the shared cache.
        /// </summary>
        public static Typeface ToExtendedTypeface(this Font font, Context context)
        {
            // Example: family "Roboto" with Bold gives "Roboto/Bold"; a null family with no
            // attributes gives "/None".
            var key = font.FontFamily + "/" + font.FontAttributes;
            var typeface = TypefaceCache.SharedCache.RetrieveTypeface(key);
            if (typeface == null)
            {
                // An empty family skips the asset lookup. In the fallback below, the cast maps
                // Forms None, Bold and Italic to Android Normal, Bold and Italic, which have the
                // same numbers, and Bold plus Italic (3) to BoldItalic.
                if (!string.IsNullOrEmpty(font.FontFamily))
                    typeface = DroidFontManager.GetFont(context, font.FontFamily);
                // GetFont gives the default typeface when the assets hold no such font.
                if (typeface == null || typeface == Typeface.Default)
                    typeface = Typeface.Create(font.FontFamily, (TypefaceStyle)(int)font.FontAttributes);
                TypefaceCache.SharedCache.StoreTypeface(key, typeface);
            }
            return typeface;
        }
    }
}

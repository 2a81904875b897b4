using Android.Graphics;
using Android.Support.V4.Content.Res;
using Android.Util;
using Android.Widget;
using Java.Interop;
using Java.Lang;
using BraraTor.Data.Extentions;
using BraraTor.UI;

namespace BraraTor.Droid.UI
{
    public static class TypefaceCache
    {
        private static ITypefaceCache _sharedCache;

        /// <summary>
        /// Created lazily on first read, so readers always get a cache.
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
                // Only an exact DefaultTypefaceCache is purged before replacement; subclasses and
                // other implementations are dropped as they are.
                if (_sharedCache != null && _sharedCache.GetType() == typeof(DefaultTypefaceCache))
                {
                    ((DefaultTypefaceCache)_sharedCache).PurgeCache();
                }
                _sharedCache = value;
            }
        }
    }
}

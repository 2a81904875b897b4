/*
 * Contract for a key-based cache of Android Typeface objects: store, remove and retrieve.
 */
using Android.Graphics;

namespace BraraTor.Droid.UI
{
    public interface ITypefaceCache
    {
        void StoreTypeface(string key, Typeface typeface);

        void RemoveTypeface(string key);

        Typeface RetrieveTypeface(string key);
    }
}

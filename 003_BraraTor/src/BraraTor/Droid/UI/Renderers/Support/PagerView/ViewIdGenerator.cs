using System.Threading;

namespace BraraTor.Droid.UI.Renderers.Support.PagerView
{
    /// <summary>
    /// Hands out view ids below 0x01000000, which aapt never gives, as View.GenerateViewId does
    /// from API 17.
    /// </summary>
    public static class ViewIdGenerator
    {
        private static int nextGeneratedId = 1;

        public static int GenerateViewId()
        {
            while (true)
            {
                int result = nextGeneratedId;
                int newValue = result + 1;
                if (newValue > 0x00FFFFFF)
                    newValue = 1;
                if (Interlocked.CompareExchange(ref nextGeneratedId, newValue, result) == result)
                    return result;
            }
        }
    }
}

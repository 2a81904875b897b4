using Android.Content;
using Android.Support.V4.View;
using Android.Views;

namespace BraraTor.Droid.UI.Renderers.Support.PagerView
{
    /// <summary>
    /// A ViewPager whose swiping can be locked; a locked pager changes pages only through
    /// CurrentItem.
    /// </summary>
    public class MiracleNativePager : ViewPager
    {
        public MiracleNativePager(Context context) : base(context)
        {
        }

        public bool SwipeLocked { get; set; }

        public override bool OnTouchEvent(MotionEvent e)
        {
            return !SwipeLocked && base.OnTouchEvent(e);
        }
    }
}

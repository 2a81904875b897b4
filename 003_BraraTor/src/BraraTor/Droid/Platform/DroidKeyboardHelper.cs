using Android.Content;
using Android.Views.InputMethods;
using BraraTor.Platform;
using Plugin.CurrentActivity;

namespace BraraTor.Droid.Platform
{
    /// <summary>
    /// Hides the soft keyboard of the view that has the focus in the activity in front; with no
    /// activity or no focused view there is nothing to hide.
    /// </summary>
    public class DroidKeyboardHelper : IKeyboardHelper
    {
        public void HideKeyboard()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            var focused = activity?.CurrentFocus;
            if (focused != null)
            {
                var inputMethodManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                inputMethodManager.HideSoftInputFromWindow(focused.WindowToken, HideSoftInputFlags.None);
            }
        }
    }
}

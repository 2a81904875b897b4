/*
 * Blocks the text-selection action mode: OnCreateActionMode returns false, so Android does not
 * show the copy/paste selection menu.
 */
using System;
using Android.Views;

namespace BraraTor.Droid.UI.Renderers.Support
{
    /// <summary>
    /// Custom selection action mode callback.
    /// </summary>
    public class CustomSelectionActionModeCallback : Java.Lang.Object, ActionMode.ICallback
    {
        /// <summary>
        /// Returning false marks menu clicks as not handled.
        /// </summary>
        public bool OnActionItemClicked(ActionMode m, IMenuItem i)
        {
            return false;
        }

        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            return false;
        }

        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            return true;
        }

        public void OnDestroyActionMode(ActionMode mode)
        {
        }
    }
}

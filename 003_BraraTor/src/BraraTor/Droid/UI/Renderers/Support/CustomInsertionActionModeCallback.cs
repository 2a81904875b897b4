/*
 * Blocks the insertion action mode, because OnCreateActionMode returns false and so no
 * text-insertion menu is shown.
 */
using System;
using Android.Views;

namespace BraraTor.Droid.UI.Renderers.Support
{
    public class CustomInsertionActionModeCallback : Java.Lang.Object, ActionMode.ICallback
    {

        /// <summary>
        /// Returning false cancels the action mode before it appears.
        /// </summary>
        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            return false;
        }

        public bool OnActionItemClicked(ActionMode m, IMenuItem i)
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

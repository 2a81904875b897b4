using System;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Event Args for a Keyboard Event
    /// </summary>
    public class KeyboardEventArgs : EventArgs
    {
        /// <summary>
        /// Height of keyboard
        /// </summary>
        public float keyboardHeight = 0;
    }
}

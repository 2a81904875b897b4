/*
 * Carries a float progress value to handlers of a progress-update event.
 */
using BraraTor.Data.Bindings;
using System;

namespace BraraTor.UI.Pages.Models
{
    public class AppProgressUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// Set from the constructor argument, and still writable after that.
        /// </summary>
        public float progress { get; set; }

        public AppProgressUpdateEventArgs(float _progress)
        {
            this.progress = _progress;
        }
    }
}

/*
 * Event data that carries a single PageContext.
 */
using BraraTor.Data.Bindings;
using System;

namespace BraraTor.UI.Pages.Models
{
    public class PageEventArgs : EventArgs
    {
        public PageContext Context { get; set; }
    }
}

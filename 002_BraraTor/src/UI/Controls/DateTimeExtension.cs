using System;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// DateTime.MinValue stands for "no date chosen" in the date controls.
    /// </summary>
    public static class DateTimeExtension
    {
        public static bool IsMinDate(this DateTime date)
        {
            return date.Date == DateTime.MinValue.Date;
        }
    }
}

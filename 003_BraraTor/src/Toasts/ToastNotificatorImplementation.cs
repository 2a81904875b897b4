using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Widget;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Droid = Toasts.Forms.Plugin.Droid;

namespace Toasts
{
    /// <summary>
    /// Shows a toast as an Android toast in the context given to Init. An Android toast takes no
    /// taps, so Notify completes with false once its time is up, or when HideAll takes it away.
    /// </summary>
    public class ToastNotificatorImplementation : IToastNotificator
    {
        readonly List<TaskCompletionSource<bool>> shown = new List<TaskCompletionSource<bool>>();

        public async Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration)
        {
            var dismissed = new TaskCompletionSource<bool>();
            lock (shown)
                shown.Add(dismissed);
            Device.BeginInvokeOnMainThread(() =>
                Toast.MakeText(Droid.ToastNotificatorImplementation.Context, title + "\n" + description, duration.TotalSeconds > 2 ? ToastLength.Long : ToastLength.Short).Show());

            await Task.WhenAny(dismissed.Task, Task.Delay(duration));
            lock (shown)
                shown.Remove(dismissed);
            return false;
        }

        public void HideAll()
        {
            lock (shown)
                foreach (var toast in shown)
                    toast.TrySetResult(false);
        }
    }
}

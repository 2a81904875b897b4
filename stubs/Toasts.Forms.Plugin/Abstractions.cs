// Stands in for Toasts.Forms.Plugin.Abstractions: the toast kinds and the notificator that a platform registers.
using System;
using System.Threading.Tasks;

namespace Toasts.Forms.Plugin.Abstractions
{
    public enum ToastNotificationType
    {
        Info,
        Success,
        Warning,
        Error
    }

    public interface IToastNotificator
    {
        // true when the person tapped the toast, false when it was dismissed or timed out
        Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration);

        void HideAll();
    }
}

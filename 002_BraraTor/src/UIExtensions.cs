using System;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using Xamarin.Forms;
using Plugin.Geolocator.Abstractions;
using Toasts.Forms.Plugin.Abstractions;

namespace BraraTor
{
    namespace UI.Utils
    {
        public static class UIExtensions
        {
            /// <summary>
            /// Mostra un Alert Message
            /// </summary>
            /// <param name="page">Pagina</param>
            /// <param name="title">Titolo</param>
            /// <param name="message">Messaggio</param>
            /// <param name="accept">Accetta</param>
            /// <param name="cancel">Cancel</param>
            public static async Task<bool> ShowAlert<T>(this T page, string title, string message, String accept, String cancel) where T : Xamarin.Forms.Page
            {
                return await page.DisplayAlert(title, message, accept, cancel);
            }

            /// <summary>
            /// Mostra un Alert Message
            /// </summary>
            /// <param name="page">Pagina</param>
            /// <param name="title">Titolo</param>
            /// <param name="message">Messaggio</param>
            /// <param name="cancel">Cancel</param>
            public static async Task ShowAlert<T>(this T page, string title, string message, String cancel) where T : Xamarin.Forms.Page
            {
                await page.DisplayAlert(title, message, cancel);
            }

            /// <summary>
            /// Mostra un Errore
            /// </summary>
            /// <param name="page">Pagina</param>
            /// <param name="title">Titolo</param>
            /// <param name="message">Messaggio</param>
            /// <param name="detail">Dettaglio</param>
            public static async Task ShowError<T>(this T page, string title, string message, Exception detail) where T : Xamarin.Forms.Page
            {
                // The exception is read without a null check, so detail must not be null.
                await page.DisplayAlert(title, message + " ("+detail.Message+")", "OK");
            }

            /// <summary>
            /// Mostra un Errore
            /// </summary>
            /// <param name="page">Pagina</param>
            /// <param name="title">Titolo</param>
            /// <param name="message">Messaggio</param>
            /// <param name="detail">Dettaglio</param>
            public static async Task ShowError<T>(this T page, string title, string message, string detail) where T : Xamarin.Forms.Page
            {
                await page.DisplayAlert(title, message + " (" + detail + ")", "OK");
            }

            /// <summary>
            /// Esegue un Push su di un Newpage
            /// </summary>
            /// <param name="page">Pagina</param>
            /// <param name="newPage">Nuova Pagina</param>
            public static async Task PushPageAsync<T>(this T page, Xamarin.Forms.Page newPage) where T : Xamarin.Forms.Page
            {
                await page.Navigation.PushAsync(newPage);
            }

            /// <summary>
            /// Esegue un Push su una Modal Pagina
            /// </summary>
            /// <param name="page">Pagina</param>
            /// <param name="newPage">Nuova Pagina</param>
            public static async Task PushModalPageAsync<T>(this T page, Xamarin.Forms.Page newPage) where T : Xamarin.Forms.Page
            {
                await page.Navigation.PushModalAsync(newPage);
            }

            /// <summary>
            /// Esegue un Pop della Pagina
            /// </summary>
            /// <param name="page">Pagina</param>
            public static async Task PopPageAsync<T>(this T page) where T : Xamarin.Forms.Page
            {
                await page.Navigation.PopAsync();
            }

            /// <summary>
            /// Esegue un Pop della Pagina modal
            /// </summary>
            /// <param name="page">Pagina</param>
            public static async Task PopModalPageAsync<T>(this T page) where T : Xamarin.Forms.Page
            {
                await page.Navigation.PopModalAsync();
            }

            /// <summary>
            /// Esegue un Pop della stackpage fino al root
            /// </summary>
            /// <param name="page">Pagina</param>
            public static async Task PopToRootPageAsync<T>(this T page) where T : Xamarin.Forms.Page
            {
                await page.Navigation.PopToRootAsync();
            }

            /// <summary>
            /// Ritorna la stringa del resource
            /// </summary>
            /// <param name="page">Pagina</param>
            /// <param name="id">id della stringa</param>
            public static String GetString<T>(this T page, String id) where T : Xamarin.Forms.Page
            {
                // The page is used only to hang the extension on; the text comes from the shared
                // string resources whatever page is passed.
                return BraraTor.Localization.StringsResources.GetString(id);
            }

            /// <summary>
            /// Ritorna la Misura con aspect ration per un'immagine di dimesione x targetSize
            /// </summary>
            /// <param name="sourceSize">Source Size originale</param>
            /// <param name="targetSize">Target size finale</param>
            public static Size GetAspectFitSize(Size sourceSize, Size targetSize)
            {
                // Works on a copy, so sourceSize is never changed. The result is only ever shrunk
                // to fit inside targetSize and never enlarged; a target dimension of zero or less
                // puts no limit on that side.
                Size resized = new Size(sourceSize.Width, sourceSize.Height);

                // The height/width ratio is taken once from the source and reused by both steps,
                // so the shape is kept. A source width of zero gives an infinite or NaN ratio.
                var ratio = resized.Height / resized.Width;

                // The width is fitted first. Example: 400x300 into 200x200 gives ratio 0.75, width
                // 200 and height ceil(150) = 150, which already fits, so the height step is
                // skipped.
                if (targetSize.Width > 0 && resized.Width > targetSize.Width)
                {
                    resized.Width = targetSize.Width;
                    resized.Height = Math.Ceiling(resized.Width * ratio);
                }

                // The height is checked after the width fit, because a tall image can still be too
                // high once its width is capped. Example: 100x400 into 200x200 gives height 200
                // and width ceil(200 / 4) = 50.
                if (targetSize.Height > 0 && resized.Height > targetSize.Height)
                {
                    resized.Height = targetSize.Height;
                    // Rounding up with Ceiling can leave the result up to one unit larger than the
                    // exact fit.
                    resized.Width = Math.Ceiling(targetSize.Height / ratio);
                }

                return resized;
            }

            /// <summary>
            /// Ritorna il size formattato
            /// </summary>
            /// <param name="bytes">Size in Bytes</param>
            public static String FormatBytes(this long bytes)
            {
                string[] Suffix = { "B", "KB", "MB", "GB", "TB" };
                int i;
                // If the loop never runs, which happens for values under 1024, including zero and
                // negatives, the raw byte count is printed with the "B" suffix.
                double dblSByte = bytes;
                // Each pass divides by 1024 in whole numbers, and only the last pass keeps a
                // fraction. Example: 1572864 gives 1536 and then 1.5 on the second pass, so the
                // text is "1.5 MB". The bound on i keeps the index on "TB", so values of 1024 TB
                // or more are still shown in TB.
                for (i = 0; i < Suffix.Length && bytes >= 1024; i++, bytes /= 1024)
                {
                    // The value is taken from the whole-number count before it is divided, so any
                    // remainder lost in earlier passes is dropped. This means the decimals only
                    // reflect the last step.
                    dblSByte = bytes / 1024.0;
                }

                // The format "0.##" shows at most two decimals and no trailing zeros, for example
                // "2 KB" or "1.46 MB". The separator follows the current culture.
                return String.Format("{0:0.##} {1}", dblSByte, Suffix[i]);
            }

            /// <summary>
            /// Chiude una pagina se implementa il Dispose
            /// </summary>
            /// <param name="page">Pagina da chiudere</param>
            public static void DisposePage(this Page current, Page page)
            {
                // This disposes the page argument, not current. Pages that do not implement
                // IDisposable are left untouched, and a null page is skipped because the is test
                // fails.
                if (page is IDisposable) (page as IDisposable).Dispose();  // Se anche la Pagina implementa il Disposable chiude la pagina con il suo Dispose
            }

            /// <summary>
            /// Chiude la Pagina
            /// </summary>
            /// <param name="current">Pagina da chiudere</param>
            public static void Destroy(this Page current)
            {
                if (current is IDisposable) (current as IDisposable).Dispose();  // Se anche la Pagina implementa il Disposable chiude la pagina con il suo Dispose
            }

            /// <summary>
            /// Esegue l'azione sul thread principale; il task finisce quando l'azione è eseguita
            /// </summary>
            /// <param name="current">Pagina</param>
            /// <param name="action">Azione</param>
            public static Task BeginInvokeOnMainThread(this Page current, Action action)
            {
                return Device.InvokeOnMainThreadAsync(action);
            }

            /// <summary>
            /// Lega la proprietà al percorso del binding context e ritorna l'elemento
            /// </summary>
            /// <param name="element">Elemento</param>
            /// <param name="property">Proprietà</param>
            /// <param name="path">Percorso</param>
            public static T Bind<T>(this T element, BindableProperty property, string path) where T : BindableObject
            {
                element.SetBinding(property, path);
                return element;
            }

            /// <summary>
            /// Mostra un toast
            /// </summary>
            /// <param name="current">Pagina</param>
            /// <param name="title">Titolo</param>
            /// <param name="description">Descrizione</param>
            /// <param name="type">Tipo di messaggio</param>
            /// <param name="duration">Durata in millisecondi</param>
            public static void ShowToast(this Page current, string title, string description, ToastNotificationType type = ToastNotificationType.Info, int duration = 2000)
            {
                // The page is not passed on, so the toast does not depend on which screen calls
                // it.
                UIUtils.ShowToast(title, description, type, duration);
            }

            /// <summary>
            /// Mostra un toast
            /// </summary>
            /// <param name="current">Pagina</param>
            /// <param name="title">Titolo</param>
            /// <param name="description">Descrizione</param>
            /// <param name="type">Tipo di messaggio</param>
            /// <param name="duration">Durata in millisecondi</param>
            public static async Task<bool> ShowToastAsync(this Page current, string title, string description, ToastNotificationType type = ToastNotificationType.Info, int duration = 2000)
            {
                // The result is passed through from UIUtils unchanged.
                return await UIUtils.ShowToastAsync(title, description, type, duration);
            }
        }
    }
}

using System.Threading.Tasks;
using Xamarin.Forms;

namespace BraraTor.UI
{
	public interface IDialogs
	{
		/// <summary>
		/// Progress defaults to -1, which lies outside the 0 to 1 range of a real fraction, so
		/// callers may omit it.
		/// </summary>
		void ShowLoader(string title = "Please Wait", string message = "Working...", float progress = -1);

		void HideLoader();

		/// <summary>
		/// These defaults match ShowLoader, so an update with no arguments passes the same text.
		/// </summary>
		void UpdateLoader(string title = "Please Wait", string message = "Working...", float progress = -1);

		/// <summary>
		/// Display a simple alert
		/// </summary>
		Task<bool> Prompt(string title = "", string message = "", string buttonText = "Ok");

		/// <summary>
		/// Display a Yes-No Confirmation
		/// </summary>
		Task<bool> Confirm(string title = "", string message = "", string positiveButtonText = "Yes", string negativeButtonText = "No");

		/// <summary>
		/// Display a custom dialog;
		/// </summary>
		/// <param name="OKHandler">Occurs on the OK Button is clicked. return "true" to close the modal dialog</param>
		/// <param name="CancelHandler">Occurs when the Cancel button is clicked. return "true" to close the modal dialog</param>
		Task<bool> ShowDialog(View view, System.Func<string, Task<bool>> OKHandler, System.Func<string, Task<bool>> CancelHandler, string title = "", string positiveButtonText = "Yes", string negativeButtonText = "No");
	}
}

/*
 * Two calls that change the back button, one showing it and one disabling it.
 */
namespace BraraTor.UI
{
	public interface INavigationManager
	{
		void ShowBackButton();

		void DisableBackButton();
	}
}

/*
 * Exposes one call that hides the on-screen keyboard and returns nothing.
 */
namespace BraraTor.Platform
{
	public interface IKeyboardHelper
	{
		void HideKeyboard();
	}
}

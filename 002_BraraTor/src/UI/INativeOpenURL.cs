/*
 * One call that opens a URL given as a string and returns nothing.
 */
namespace BraraTor.UI
{
	public interface INativeOpenURL
	{
		void OpenURL(string URL);
	}
}

/*
 * Turns a file name into a Xamarin.Forms ImageSource that views can display.
 */
using Xamarin.Forms;

namespace BraraTor.UI
{
	public interface IImageSourceUtils
	{
		ImageSource GetImageSource(string filename);
	}
}

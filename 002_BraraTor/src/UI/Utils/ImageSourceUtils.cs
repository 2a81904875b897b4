using BraraTor.Data;
using Xamarin.Forms;
using XLabs.Ioc;

namespace BraraTor.UI.Utils
{
	/// <summary>
	/// Shared image source lookup: a file of the app's storage is shown from its full path.
	/// </summary>
	public class ImageSourceUtils : IImageSourceUtils
	{
		public ImageSource GetImageSource(string filename)
		{
			if (string.IsNullOrEmpty(filename))
				return null;
			IFileSystem fileSystem = Resolver.Resolve<IFileSystem>();
			return ImageSource.FromFile(fileSystem != null ? fileSystem.GetFilePath(filename, false, true) : filename);
		}
	}
}

using System.IO;

namespace BraraTor.UI
{
	/// <summary>
	/// Both methods return a Stream to the caller. The png flag defaults to false, so PNG output
	/// must be requested explicitly.
	/// </summary>
	public interface IImageLibrary
	{
		/// <summary>
		/// Resizes the image.
		/// </summary>
		/// <returns>The image.</returns>
		/// <param name="filePath">File path.</param>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		Stream ResizeImage(string filePath, float width, float height, bool png = false);

		/// <summary>
		/// Merges the images.
		/// </summary>
		/// <returns>The images.</returns>
		/// <param name="imagePath1">Image path1.</param>
		/// <param name="imagePath2">Image path2.</param>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		Stream MergeImages(string imagePath1, string imagePath2, float width, float height, bool png = false);
	}
}

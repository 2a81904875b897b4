/*
 * Saves an image, named by its file name, asynchronously and reports the outcome as a bool.
 */
using System.Threading.Tasks;

namespace BraraTor.Platform
{
	public interface ISaveGallery
	{
		Task<bool> SaveImage(string fileName);
	}
}

/*
 * Puts Plugin.Media camera and gallery access behind an interface: capability flags, an async
 * Initialize that returns a bool, and pick or capture calls that each yield a MediaFile.
 */
using Plugin.Media.Abstractions;
using System.Threading.Tasks;

namespace BraraTor.Platform
{
	public interface ICrossMediaWrapper
	{
		bool IsCameraAvailable { get; }

		bool IsPickPhotoSupported { get; }

		bool IsPickVideoSupported { get; }

		bool IsTakePhotoSupported { get; }

		bool IsTakeVideoSupported { get; }

		Task<bool> Initialize();

		Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);

		Task<MediaFile> PickVideoAsync();

		Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);

		Task<MediaFile> TakeVideoAsync(StoreVideoOptions options);
	}
}

// Stands in for Plugin.Media: this machine has no camera and no photo or video picker, so nothing can be taken or
// picked.
using System;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public class CrossMedia
    {
        public static CrossMedia Current { get; } = new CrossMedia();

        /// <summary>
        /// Fixed at false in this stub, as are the four support flags below, whereas Plugin.Media
        /// reports what the device's camera and pickers actually offer.
        /// </summary>
        public bool IsCameraAvailable => false;

        public bool IsPickPhotoSupported => false;

        public bool IsPickVideoSupported => false;

        public bool IsTakePhotoSupported => false;

        public bool IsTakeVideoSupported => false;

        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            return NotSupported();
        }

        public Task<MediaFile> PickVideoAsync()
        {
            return NotSupported();
        }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            return NotSupported();
        }

        public Task<MediaFile> TakeVideoAsync(StoreVideoOptions options)
        {
            return NotSupported();
        }

        private static Task<MediaFile> NotSupported()
        {
            return Task.FromException<MediaFile>(new NotSupportedException("No camera or media picker on this machine"));
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public void Dispose()
        {
        }
    }

    public class PickMediaOptions
    {
    }

    public class StoreCameraMediaOptions
    {
    }

    public class StoreVideoOptions : StoreCameraMediaOptions
    {
    }
}

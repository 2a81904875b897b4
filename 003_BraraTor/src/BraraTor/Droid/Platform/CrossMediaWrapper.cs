/*
 * Passes media calls straight through to the Plugin.Media singleton, CrossMedia.Current, so shared
 * code can reach camera and gallery features through an interface. The capability properties are
 * read from the plugin on every access rather than cached. Each method returns the plugin's own
 * task unchanged, so cancellations, null results and exceptions reach the caller exactly as the
 * plugin produces them.
 */
using BraraTor.Data;
using BraraTor.Diagnostics;
using BraraTor.Platform;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Threading.Tasks;
namespace BraraTor.Droid.Platform
{
    public class CrossMediaWrapper : ICrossMediaWrapper
    {
        public bool IsCameraAvailable => Plugin.Media.CrossMedia.Current.IsCameraAvailable;

        public bool IsPickPhotoSupported => Plugin.Media.CrossMedia.Current.IsPickPhotoSupported;

        public bool IsPickVideoSupported => Plugin.Media.CrossMedia.Current.IsPickVideoSupported;

        public bool IsTakePhotoSupported => Plugin.Media.CrossMedia.Current.IsTakePhotoSupported;

        public bool IsTakeVideoSupported => Plugin.Media.CrossMedia.Current.IsTakeVideoSupported;

        public CrossMediaWrapper()
        {

        }


        public Task<bool> Initialize()
        {
            return Plugin.Media.CrossMedia.Current.Initialize();
        }

        /// <summary>
        /// A null options argument is handed to the plugin as is.
        /// </summary>
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            return Plugin.Media.CrossMedia.Current.PickPhotoAsync(options);
        }

        public Task<MediaFile> PickVideoAsync()
        {
            return Plugin.Media.CrossMedia.Current.PickVideoAsync();
        }

        public Task<MediaFile> TakePhotoAsync(Plugin.Media.Abstractions.StoreCameraMediaOptions options)
        {
            return Plugin.Media.CrossMedia.Current.TakePhotoAsync(options);
        }

        public Task<MediaFile> TakeVideoAsync(StoreVideoOptions options)
        {
            return Plugin.Media.CrossMedia.Current.TakeVideoAsync(options);
        }
    }
}

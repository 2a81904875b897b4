using System;
using System.IO;
using System.Threading.Tasks;
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.MMPServiceClient;
using BraraTor.Transport;
using Xamarin.Forms;
using XLabs.Ioc;

namespace BraraTor.BL
{
    /// <summary>
    /// The app's asset files (images, icons): downloaded through the downloadAsset operation and
    /// kept per app under "assets/{appID}/" in the app's private files.
    /// </summary>
    public static class AssetManager
    {
        const string ASSET_PREFIX = "asset:";

        static string GetAssetPath(int appID, string assetName)
        {
            if (assetName.StartsWith(ASSET_PREFIX))
                assetName = assetName.Substring(ASSET_PREFIX.Length);
            return string.Format("assets/{0}/{1}", appID, assetName);
        }

        /// <summary>
        /// The downloaded file of an asset, or null when the name is empty or the file is not here.
        /// </summary>
        public static ImageSource ResolveFile(int appID, string assetName)
        {
            if (string.IsNullOrEmpty(assetName))
                return null;
            var fileSystem = Resolver.Resolve<IFileSystem>();
            var path = GetAssetPath(appID, assetName);
            if (!fileSystem.FileExists(path, false))
                return null;
            return ImageSource.FromFile(fileSystem.GetFilePath(path, false, true));
        }

        /// <summary>
        /// Downloads the asset's file and saves it. A failure is handed to the callback when one
        /// is given, otherwise it is thrown.
        /// </summary>
        public static async Task DownloadAsset(AppMetaDataDO metaData, AssetDO asset, Action<bool, Exception> onDownloaded = null)
        {
            try
            {
                var file = await ServiceClientFactory.getClient().DownloadAssetAsync(AppController.GetInstance().LoggedInUser,
                    new downloadAssetRequest(metaData.AppID, asset.ID, null)).ConfigureAwait(false);
                using (var stream = new MemoryStream(file.fileBytes))
                {
                    await Resolver.Resolve<IFileSystem>().Save(GetAssetPath(metaData.AppID, asset.AssetName), stream).ConfigureAwait(false);
                }
                onDownloaded?.Invoke(true, null);
            }
            catch (Exception ex)
            {
                if (onDownloaded == null)
                    throw;
                onDownloaded(false, ex);
            }
        }

        public static bool DeleteAsset(AppMetaDataDO metaData, AssetDO asset)
        {
            return Resolver.Resolve<IFileSystem>().DeleteFile(GetAssetPath(metaData.AppID, asset.AssetName), false);
        }
    }
}

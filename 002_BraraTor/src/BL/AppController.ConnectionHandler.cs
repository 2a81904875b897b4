/*
 * Resolves cache file paths and downloads remote files into local storage, in both cases by
 * delegating to the data readers manager.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.Models;

using Miracle.Expressions;
using BraraTor.UI.Utils;
using System.Net.Http;
using BraraTor.Error;
using Miracle.Extensions;
using BraraTor.Data.DO;
using BraraTor.Localization;
using BraraTor.UI.Pages;
using static BraraTor.Transport.ServiceClientProxy;

namespace BraraTor.BL
{
    public partial class AppController
    {
        /// <summary>
        /// Joins the cache data directory with the URI exactly as given; requiresThumb has no
        /// effect on the result.
        /// </summary>
        public string GetLocalResourcePath(string URI, bool requiresThumb)
        {
            return DataReadersManager.FileSystem().MakePath(DataReadersManager.CacheDataPath(), URI);
        }

        public async Task<bool> DownloadFileAsync(string URI, string downloadLocally)
        {
            // Passes downloadLocally through as the local target and null as the third argument,
            // and returns the downloader's boolean unchanged.
            if (await dataReadersManager.DownloadThumbnailAsync(URI, downloadLocally, null)){
                return true;
            }
            return false;
        }
    }
}

/*
 * Android parts of the controller: reports free space under the public downloads directory in
 * megabytes, and starts an asset upload when the Wi-Fi-only preference allows it.
 */
using System;
using System.IO;
using Android.OS;
using Miracle.Logging;
using BraraTor.BL;
using Miracle.Data;

namespace BraraTor.BL
{
    partial class AppController
    {
        public long GetFreeSpace()
        {
            string path = Android.OS.Environment
                      .GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).Path;
            StatFs stat = new StatFs(path);
            // Free bytes are divided by 1024 twice with integer division, so the result is
            // truncated; for example, 4096-byte blocks × 262144 free blocks gives 1024.
            return stat.BlockSizeLong * stat.AvailableBlocksLong / 1024/*KB*/ / 1024/*MB*/;   // size in mb
        }

        void callHalfSyncDelegate()
        {
            log.debug("Trying to upload assets");
            if (Local.preferences.assetsUploadWifiConnectedOnly == false)
            {
                new UploadAssetsAsync().Execute("");
            }
            else
            {
                // When the Wi-Fi-only preference is set and there is no Wi-Fi, no upload starts.
                if (Local.isConnectedToWifi == true)
                {
                    new UploadAssetsAsync().Execute("");
                }
            }
        }
    }
}

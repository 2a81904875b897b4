/*
 * Drives the ZXing scanner page on Android and turns a single scan into a task.
 * GetBarCodeScannerPage must be called first, because it builds the page and stores it in
 * scanPage, which StartScanning then hooks. The task completes with the scanned text, with "Not
 * Scanned" when the scanner reports a null result, or with null when the page disappears before
 * any result.
 */
using Android.Content;
using BraraTor.BL;
using BraraTor.Data;
using BraraTor.Platform;
using System.Threading.Tasks;

using ZXing.Mobile;
using ZXing.Client.Result;
using ZXing.Net.Mobile.Forms;
using Xamarin.Forms;
using static ZXing.Net.Mobile.Forms.ZXingScannerPage;
using ZXing.Common;

namespace BraraTor.Droid.Platform
{
    class BarCodeScannerWrapper : IBarCodeScannerWrapper
    {
        private ZXingScannerPage scanPage;

        /// <summary>
        /// Only the exact string "front" selects the front camera; any other value, including null,
        /// leaves the front-camera option off.
        /// </summary>
        public ContentPage GetBarCodeScannerPage(string preferredCamera)
        {


            var options = new ZXing.Mobile.MobileBarcodeScanningOptions()
            {
                UseFrontCameraIfAvailable = preferredCamera == "front" ? true :false,
                UseNativeScanning=true
            };

            scanPage = new ZXingScannerPage(options);
            return scanPage;
            
        }
        public Task<string> StartScanning()
        {
            var scanResult = new TaskCompletionSource<string>();

            // Stopping the scan first keeps further frames from raising this handler again.
            scanPage.OnScanResult += (result) =>
            {
                scanPage.IsScanning = false;

                    if (result != null)
                    {
                        ResultParser.parseResult(result);
                        scanResult.SetResult(result.Text);
                        scanPage = null; // Reset the scanPage
                    }
                    else
                    {
                        // Clearing the page here too makes the Disappearing handler skip, so the
                        // task is not set twice.
                        scanResult.SetResult("Not Scanned");
                        scanPage = null; // Reset the scanPage
                    }

            };
            scanPage.Disappearing += (sender,e) =>
            {
                if (scanPage != null)
                {
                    scanPage = null; // Reset the scanPage
                    scanResult.SetResult(null);
                }
            };
            return scanResult.Task;
        }

    }
}

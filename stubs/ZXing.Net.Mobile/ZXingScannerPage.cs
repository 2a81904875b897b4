// Stands in for ZXing.Net.Mobile (Forms): the scanner page and its options. The camera is a device this machine does
// not have, so the page never scans by itself and raises no result. The result types come from ZXing.Net.
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public bool? UseFrontCameraIfAvailable { get; set; }

        public bool UseNativeScanning { get; set; }
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerPage : ContentPage
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public ZXingScannerPage(MobileBarcodeScanningOptions options = null)
        {
        }

        public bool IsScanning { get; set; }
    }
}

/*
 * Describes a barcode scanner as a page picked by preferred camera and an async scan that yields a
 * string.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BraraTor.Platform
{
	public interface IBarCodeScannerWrapper
	{
		ContentPage GetBarCodeScannerPage(string preferredCamera);

		Task<string> StartScanning();
	}
}

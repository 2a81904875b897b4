/*
 * Image formats for signature pad output: PNG or JPEG.
 */
namespace BraraTor.UI.Controls.Custom.SignaturePad
{
	public enum ImageFormatType
	{
		Png,
		Jpg
	}
}

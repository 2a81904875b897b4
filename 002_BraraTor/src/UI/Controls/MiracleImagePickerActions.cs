/*
 * Internal choices for an image picker: photo library, camera or cancel.
 */
namespace BraraTor.UI.Controls
{
	enum MiracleImagePickerActions
	{
		Photos,
		Camera,
		Cancel
	}
}

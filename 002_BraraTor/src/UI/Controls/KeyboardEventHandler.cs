/*
 * Handler signature for keyboard events, taking a sender and a KeyboardEventArgs.
 */
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
	public delegate void KeyboardEventHandler(object sender, KeyboardEventArgs e);
}

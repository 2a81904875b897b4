/*
 * Asynchronous handler for dynamic-page UI actions, given ActionArgs and returning a Task to
 * await.
 */
using BraraTor.UI;
using System.Threading.Tasks;

namespace BraraTor.UI.Pages.Dynamic
{
	public delegate Task UIActionDelegte(ActionArgs args);
}

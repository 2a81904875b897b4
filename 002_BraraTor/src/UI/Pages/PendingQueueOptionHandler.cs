using BraraTor.Data.DO;
using System.Threading.Tasks;

namespace BraraTor.UI.Pages
{
	/// <summary>
	/// Handles an option chosen on a queued submission; the page awaits it before going on.
	/// </summary>
	public delegate Task PendingQueueOptionHandler(PendingSubmissionDO pendingDO);
}

/*
 * Synchronous connectivity checks, covering a server's reachability with an optional URL and the
 * current connection type.
 */
namespace BraraTor.Transport
{
	public interface IReachability
	{
		bool IsServerReachable(string serverUrl = null);

		bool IsConnected();

		bool IsOnWifi();

		bool IsOnCable();

		bool IsOnData();
	}
}

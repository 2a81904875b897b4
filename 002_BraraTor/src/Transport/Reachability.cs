/*
 * Static wrapper that forwards network queries to an IReachability resolved from the XLabs
 * container and cached in a shared static field. If none is resolved, connection, Wi-Fi and server
 * checks report true and mobile data reports false.
 */
using XLabs.Ioc;
namespace BraraTor.Transport
{
	public class Reachability
	{
        private static IReachability reachability;

		public static bool IsServerReachable(string serverUrl = null)
		{
            // Resolution is retried on every call until it yields a non-null instance, which is
            // then reused by all four methods.
            if (reachability != null || (reachability = Resolver.Resolve<IReachability>()) != null)
                return reachability.IsServerReachable(serverUrl);
		    return true;
		}

		public static bool IsConnected()
		{
            if (reachability != null || (reachability = Resolver.Resolve<IReachability>()) != null)
				return reachability.IsConnected();
			return true;
		}

		public static bool IsOnWifi()
		{
            if (reachability != null || (reachability = Resolver.Resolve<IReachability>()) != null)
				return reachability.IsOnWifi();
			return true;
		}

		public static bool IsOnData()
		{
            if (reachability != null || (reachability = Resolver.Resolve<IReachability>()) != null)
				return reachability.IsOnData();
			return false;
		}
	}
}

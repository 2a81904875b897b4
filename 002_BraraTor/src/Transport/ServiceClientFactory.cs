/*
 * Builds one HTTP binding and endpoint in the static constructor and shares them across calls.
 * Each getClient call returns a new proxy that reuses them and uses the same five-minute operation
 * timeout.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using BraraTor.Config;
using BraraTor.MMPServiceClient;

namespace BraraTor.Transport
{
	public class ServiceClientFactory
	{
        private static BasicHttpBinding binding;
        private static EndpointAddress endpoint;

        internal static readonly TimeSpan OPERATION_TIMEOUT = TimeSpan.FromMinutes(5);
        internal static readonly TimeSpan CONNECT_TIMEOUT = TimeSpan.FromSeconds(30);

        static ServiceClientFactory()
        {
            // InstanceUrl is used as a format string, and ServiceVersion fills its first
            // placeholder.
            string serviceUrl = string.Format(AppShellConfig.Settings.InstanceUrl, AppShellConfig.Settings.ServiceVersion);

            binding = new BasicHttpBinding
            {
                MaxBufferSize = 65536000,
                MaxReceivedMessageSize = 65536000L,
                ReceiveTimeout = OPERATION_TIMEOUT,
                CloseTimeout = OPERATION_TIMEOUT,
                SendTimeout = OPERATION_TIMEOUT,
                OpenTimeout = CONNECT_TIMEOUT
            };

            // Transport security is switched on only for URLs that begin with lowercase "https",
            // because StartsWith here is case-sensitive.
            if (serviceUrl.StartsWith("https"))
            {
                binding.Security.Mode = BasicHttpSecurityMode.Transport;
            }

            endpoint = new EndpointAddress(serviceUrl);
        }

        public static ServiceClientProxy getClient(Func<ConnectorSubmitDataSource, LoginUserInfo, Task> OnLogin = null)
        {
            ServiceClientProxy client = new ServiceClientProxy(binding, endpoint, OPERATION_TIMEOUT);
            // The login handler is subscribed only when the caller supplies one.
            if (OnLogin != null)
            {
                client.OnLogin += OnLogin;
            }
            return client;
        }
	}
}

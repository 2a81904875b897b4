/*
 * Supplies an HttpMessageHandler built for a given timeout, ready to be passed to an HttpClient.
 */
using System.Net.Http;

namespace BraraTor.Platform
{
	public interface ICustomHttpHandler
	{
		HttpMessageHandler GetHttpClient(int timeout);
	}
}

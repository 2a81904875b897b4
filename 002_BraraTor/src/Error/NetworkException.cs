/*
 * Base of NotConnectedException, so catching this type also catches that one.
 */
using System;
namespace BraraTor.Error
{
	public class NetworkException : Exception
	{
		public NetworkException()
		{
		}
		
		public NetworkException(string message): base(message)
		{
		}
		
		public NetworkException(string message, Exception inner): base(message, inner)
		{
		}
	}
}

/*
 * NetworkException subtype, so code catching NetworkException handles it too; the constructors
 * forward the message and inner cause.
 */
using System;

namespace BraraTor.Error
{
    public class NotConnectedException : NetworkException
	{
		public NotConnectedException()
		{
		}
		
		public NotConnectedException(string message): base(message)
		{
		}
		
		public NotConnectedException(string message, Exception inner): base(message, inner)
		{
		}
	}
}

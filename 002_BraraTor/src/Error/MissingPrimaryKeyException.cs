/*
 * Plain exception type; its constructors forward an optional message and inner exception to
 * Exception without adding state.
 */
using System;

namespace BraraTor.Error
{
    public class MissingPrimaryKeyException : Exception
	{
		public MissingPrimaryKeyException()
		{
		}
		
		public MissingPrimaryKeyException(string message): base(message)
		{
		}
		
		public MissingPrimaryKeyException(string message, Exception inner): base(message, inner)
		{
		}
	}
}

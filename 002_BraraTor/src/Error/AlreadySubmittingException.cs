/*
 * Plain exception type whose three constructors forward an optional message and inner cause to
 * Exception.
 */
using System;

namespace BraraTor.Error
{
    public class AlreadySubmittingException : Exception
	{
		public AlreadySubmittingException()
		{
		}
		
		public AlreadySubmittingException(string message): base(message)
		{
		}
		
		public AlreadySubmittingException(string message, Exception inner): base(message, inner)
		{
		}
	}
}

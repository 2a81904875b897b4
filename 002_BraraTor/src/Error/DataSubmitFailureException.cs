/*
 * Exception with no members of its own beyond constructors that hand the message and inner cause
 * to the base.
 */
using System;
namespace BraraTor.Error
{
	public class DataSubmitFailureException : Exception
	{
		public DataSubmitFailureException()
		{
		}
		
		public DataSubmitFailureException(string message): base(message)
		{
		}
		
		public DataSubmitFailureException(string message, Exception inner): base(message, inner)
		{
		}
	}
}

/*
 * Internal, so only code in this assembly can name or catch it by type; the constructors just
 * forward to Exception.
 */
using System;

namespace BraraTor.Error
{
    internal class FormRemoveException : Exception
	{
		public FormRemoveException()
		{
		}
		
		public FormRemoveException(string message): base(message)
		{
		}
		
		public FormRemoveException(string message, Exception inner): base(message, inner)
		{
		}
	}
}

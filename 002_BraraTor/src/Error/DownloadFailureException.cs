/*
 * Plain exception type; it is not a base of the metadata download exceptions, so catching it does
 * not catch them.
 */
using System;

namespace BraraTor.Error
{
    public class DownloadFailureException : Exception
	{
		public DownloadFailureException()
		{
		}
		
		public DownloadFailureException(string message): base(message)
		{
		}
		
		public DownloadFailureException(string message, Exception inner): base(message, inner)
		{
		}
	}
}

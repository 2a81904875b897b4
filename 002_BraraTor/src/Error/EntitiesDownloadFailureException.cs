/*
 * Derives directly from Exception, not from DownloadFailureException, so a handler for that type
 * will not catch it.
 */
using System;
namespace BraraTor.Error
{
	public class EntitiesDownloadFailureException : Exception
	{
		public EntitiesDownloadFailureException()
		{
		}
		
		public EntitiesDownloadFailureException(string message): base(message)
		{
		}
		
		public EntitiesDownloadFailureException(string message, Exception inner): base(message, inner)
		{
		}
	}
}

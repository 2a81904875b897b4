/*
 * Derives straight from Exception, so a MetaDataDownloadFailureException handler does not catch it
 * despite the similar wording.
 */
using System;

namespace BraraTor.Error
{
    public class PageMetaDataDownloadFailureException : Exception
	{
		public PageMetaDataDownloadFailureException()
		{
		}
		
		public PageMetaDataDownloadFailureException(string message): base(message)
		{
		}
		
		public PageMetaDataDownloadFailureException(string message, Exception inner): base(message, inner)
		{
		}
	}
}

/*
 * Like the assets exception, a subtype of MetaDataDownloadFailureException, so a handler for that
 * base type catches both.
 */
using System;

namespace BraraTor.Error
{
    public class NotificationsDownloadFailureException : MetaDataDownloadFailureException
	{
		public NotificationsDownloadFailureException()
		{
		}
		
		public NotificationsDownloadFailureException(string message): base(message)
		{
		}
		
		public NotificationsDownloadFailureException(string message, Exception inner): base(message, inner)
		{
		}
	}
}

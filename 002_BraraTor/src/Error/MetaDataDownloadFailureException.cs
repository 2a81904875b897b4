/*
 * Base of the asset and notification download exceptions, so one catch of this type handles all
 * three.
 */
using System;

namespace BraraTor.Error
{
    public class MetaDataDownloadFailureException : Exception
	{
		public MetaDataDownloadFailureException()
		{
		}
		
		public MetaDataDownloadFailureException(string message): base(message)
		{
		}
		
		public MetaDataDownloadFailureException(string message, Exception inner): base(message, inner)
		{
		}
	}
}

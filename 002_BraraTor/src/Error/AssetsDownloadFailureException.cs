/*
 * Derives from MetaDataDownloadFailureException, so a handler catching that base type also catches
 * this; the constructors only forward the message and inner cause.
 */
using System;

namespace BraraTor.Error
{
    public class AssetsDownloadFailureException : MetaDataDownloadFailureException
	{
		public AssetsDownloadFailureException()
		{
		}
		
		public AssetsDownloadFailureException(string message): base(message)
		{
		}
		
		public AssetsDownloadFailureException(string message, Exception inner): base(message, inner)
		{
		}
	}
}

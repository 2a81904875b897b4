/*
 * Exception for a rejected app code, plus a helper that turns a matching generic error into this
 * type.
 */
using System;

namespace BraraTor.Error
{
	public class InvalidAppIDException : Exception
	{
		public InvalidAppIDException()
		{
		}
		
		public InvalidAppIDException(string message): base(message)
		{
		}
		
		public InvalidAppIDException(string message, Exception inner): base(message, inner)
		{
		}

		/// <summary>
		/// Throws if the message contains "invalid app code" in any case and the inner exception is
		/// null or mentions "invalid appid"; otherwise it returns false.
		/// </summary>
		public static bool Validate(Exception ex, string errorMessage)
		{
			if (ex.Message.ToLower().Contains("invalid app code"))
			{
				if (ex.InnerException == null ||
					ex.InnerException.Message.ToLower().Contains("invalid appid"))
				{
					throw new InvalidAppIDException(errorMessage, ex);
				}
			}

			return false;
		}
	}
}

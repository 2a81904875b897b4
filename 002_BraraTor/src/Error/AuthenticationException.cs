/*
 * Plain exception type; its constructors pass an optional message and an optional inner exception
 * unchanged to Exception.
 */
using System;

namespace BraraTor.Error
{
    public class AuthenticationException : Exception
    {
        public AuthenticationException()
		{
		}
		
		public AuthenticationException(string message): base(message)
		{
		}
		
		public AuthenticationException(string message, Exception inner): base(message, inner)
		{
		}
    }
}

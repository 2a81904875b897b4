/*
 * Plain exception type; its constructors forward an optional message and an optional inner
 * exception to Exception unchanged.
 */
using System;
using System.Net.Http;

namespace BraraTor.Error
{
    public class ServiceRequestException : Exception
    {
        public ServiceRequestException()
        {
        }

        public ServiceRequestException(string message) :
            base(message)
        {
        }

        public ServiceRequestException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}

/*
 * Exception that can carry two extra strings alongside the standard message and inner cause.
 */
using System;
using System.ServiceModel;

namespace BraraTor.Error
{
    public class ServerFaultException : Exception
    {
        /// <summary>
        /// Neither constructor sets FullMessage or FaultCode; both stay null until a caller assigns
        /// them.
        /// </summary>
        public string FullMessage { get; set; }
        public string FaultCode { get; set; }

        public ServerFaultException()
        {
        }

        public ServerFaultException(string message) :
            base(message)
        {
        }

        public ServerFaultException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}

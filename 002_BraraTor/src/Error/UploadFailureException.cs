/*
 * Names its base explicitly as System.Exception; it holds no extra state and only forwards the
 * message and inner cause.
 */
using System;
namespace BraraTor.Error
{
    public class UploadFailureException : System.Exception
    {
        public UploadFailureException()
        {
        }

        public UploadFailureException(string message) :
            base(message)
        {
        }

        public UploadFailureException(string message, System.Exception inner)
            : base(message, inner)
        {
        }
    }
}

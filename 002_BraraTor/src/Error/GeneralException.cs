/*
 * Generic exception type that adds nothing to Exception; its three constructors mirror the base
 * ones for message and inner cause.
 */
using System;

namespace BraraTor.Error
{
    public class GeneralException : Exception
    {
        public GeneralException()
        {
        }

        public GeneralException(string message) :
            base(message)
        {
        }

        public GeneralException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}

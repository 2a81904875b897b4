using System;


namespace BraraTor.Error
{
    public class InvalidDeviceIDException : Exception
    {
        public InvalidDeviceIDException()
        {
        }

        public InvalidDeviceIDException(string message) :
            base(message)
        {
        }

        public InvalidDeviceIDException(string message, Exception inner)
    : base(message, inner)
        {
        }


        /// <summary>
        /// Only ever returns false; a message containing the phrase, in any case, throws instead
        /// with ex kept as InnerException. ex must not be null.
        /// </summary>
        public static bool Validate(Exception ex, string errorMessage)
        {
            // We want to check for the error only if the missing device id message
            // is present in the exception message otherwise ignore this.
            if (ex.Message.ToLower().Contains("device id not received"))
            {
                throw new InvalidDeviceIDException(errorMessage, ex);
            }

            return false;
        }
    }
}

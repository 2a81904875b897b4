using System;

namespace BraraTor.Error
{
    public class InvalidDeviceException : Exception
	{
		public InvalidDeviceException()
		{
		}
		
		public InvalidDeviceException(string message): base(message)
		{
		}
		
		public InvalidDeviceException(string message, Exception inner): base(message, inner)
		{
		}

        /// <summary>
        /// Never returns true: a match throws, anything else returns false. Matching ignores case
        /// because the message is lowercased against a lowercase phrase; ex must not be null.
        /// </summary>
        public static bool Validate(Exception ex, string errorMessage)
        {
            // We want to check for the error only if the device blocked message
            // is present in the exception message otherwise ignore this.
            if (ex.Message.ToLower().Contains("this device is blocked. please contact the administrator."))
            {
                throw new InvalidDeviceException(errorMessage, ex);
            }

            return false;
        }
    }
}

/*
 * Plain exception type with no extra state; its three constructors forward an optional message and
 * inner cause to Exception.
 */
using System;

namespace BraraTor.Error
{
    public class TooManyPagesException:Exception
    {
        public TooManyPagesException()
        {
        }
        
        public TooManyPagesException(string message): base(message)
        {
        }
        
        public TooManyPagesException(string message, Exception inner): base(message, inner)
        {
        }
    }
}

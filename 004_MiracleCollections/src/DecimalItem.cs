/*
 * Stores numbers as decimal, converting float and double inputs.
 */
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    [DataContract]
    public sealed class DecimalItem : BaseDataItem<decimal>
    {
        public DecimalItem(decimal data) : base(data)
        {
        }

        /// <summary>
        /// NaN, infinity or values beyond decimal range throw OverflowException.
        /// </summary>
        public DecimalItem(float data) : base((decimal)data)
        {
        }

        public DecimalItem(double data) : base((decimal)data)
        {
        }
    }
}

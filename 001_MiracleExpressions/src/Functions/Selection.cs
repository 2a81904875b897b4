/*
 * Holds an ordered, list-like row. The array constructor reserves the array's length as capacity,
 * then adds each element in order, keeping nulls and duplicates.
 */
using System.Collections.Generic;

namespace Miracle.Expressions.Functions
{
    /// <summary>
    /// A selection of elements, It's like a list.
    /// </summary>
    class Selection : List<object>
    {
        public Selection() : base()
        {
        }

        public Selection(int capacity) : base(capacity) {
        }

        public Selection(IEnumerable<object> collection) : base(collection) {
        }


        public Selection(object[] collection) : base(collection.Length) {
            foreach(var s in collection) {
                this.Add(s);
            }
        }
    }
}

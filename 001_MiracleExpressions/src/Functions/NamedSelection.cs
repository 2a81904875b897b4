/*
 * Builds dictionary-like rows in which name/value pairs become string keys and unnamed entries sit
 * under their int position in the source array.
 */
using System.Collections.Generic;

namespace Miracle.Expressions.Functions
{
    /// <summary>
    /// A selection of named elements, It's like a dictinaory
    /// </summary>
    class NamedSelection : Dictionary<object, object>
    {
        public NamedSelection() : base()
        {
        }

        public NamedSelection(int capacity) : base(capacity) {
        }

        public NamedSelection(object[] collection) : base(collection.Length) {
            int i = 0;
            foreach(var v in collection){
                if (v is KeyValuePair<string, object>)
                {

                    KeyValuePair<string, object> p = (KeyValuePair<string, object>)v;
                    string key = p.Key;
                    string orgKey = p.Key;
                    int c = 1;
                    // Repeated names get a counter suffix that skips taken keys: the names a1, a,
                    // a give the keys a1, a, a2.
                    while (this.ContainsKey(key))
                    {
                        key = orgKey + c;
                        c++;
                    }
                this[key] = p.Value;
                }
                else
                {
                    // The position counts pairs too, so an unnamed entry after two pairs is stored
                    // under the int key 2.
                    this[i] = v;
                }
                i++;
    }
}
    }
}

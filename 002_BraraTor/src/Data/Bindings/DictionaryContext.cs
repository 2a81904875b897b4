/*
 * Adapts any IDictionary<string, Value> into a Miracle binding context. Dictionary operations pass
 * straight to the wrapped source, while the typed indexer goes through the base context's indexer,
 * and ResolveIndexer serves reads and writes against the source. GetKeys reports the source's
 * keys, and the parameterless constructor wraps a new Dictionary with the default case-sensitive
 * comparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miracle.Collections;
using Miracle.Expressions;

namespace BraraTor.Data.Bindings
{
    public class DictionaryContext<Value> : MiracleBindingContext, IDictionary<String, Value>
    {
        private IDictionary<String, Value> source;
        public IDictionary<String, Value> Source
        {
            get { return source; }
            // Swapping the source raises no change notification.
            set { source = value; }
        }

        public DictionaryContext()
            : this(new Dictionary<string, Value>())
        {
        }

        public DictionaryContext(IDictionary<String, Value> input)
        {
            this.source = input;
        }

        protected override IEnumerable<string> GetKeys()
        {
            return source.Keys;
        }

        private string UnEscapeKey(string key)
        {
            return key.Replace("/", ".");
        }

        /// <summary>
        /// Writes when setValue is non-null or doSet is true, casting to Value, so a value of
        /// another type throws InvalidCastException. It then reads back, reporting null and
        /// resolved false for an absent key.
        /// </summary>
        protected override Object ResolveIndexer(string key, out bool resolved, Object setValue = null, bool doSet = false)
        {
            if (setValue != null || doSet)
            {
                resolved = true;
                source[key] = (Value)setValue;
            }
            if (source.ContainsKey(key))
            {
                resolved = true;
                return source[key];
            }
            else
            {
                resolved = false;
                return null;
            }
        }

        /// <summary>
        /// Hides the base indexer to give typed access, casting the base result to Value.
        /// </summary>
        public new Value this[String binding]
        {
            get
            {
                return (Value)base[binding];
            }
            set
            {
                base[binding] = value;
            }
        }

        public void Add(string key, Value value)
        {
            source.Add(key, value);
        }

        public bool ContainsKey(string key)
        {
            return source.ContainsKey(key);
        }

        public ICollection<string> Keys
        {
            get { return source.Keys; }
        }

        public bool Remove(string key)
        {
            return source.Remove(key);
        }

        public bool TryGetValue(string key, out Value value)
        {
            return source.TryGetValue(key, out value);
        }

        public ICollection<Value> Values
        {
            get { return source.Values; }
        }

        public void Add(KeyValuePair<string, Value> item)
        {
            source.Add(item.Key, item.Value);
        }

        public void Clear()
        {
            source.Clear();
        }

        /// <summary>
        /// Matches on the key alone; the value in item is not compared.
        /// </summary>
        public bool Contains(KeyValuePair<string, Value> item)
        {
            return source.ContainsKey(item.Key);
        }

        public void CopyTo(KeyValuePair<string, Value>[] array, int arrayIndex)
        {
            source.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return source.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes by key alone, whatever value the pair carries.
        /// </summary>
        public bool Remove(KeyValuePair<string, Value> item)
        {
            return source.Remove(item.Key);
        }


        public IEnumerator<KeyValuePair<string, Value>> GetEnumerator()
        {
            return source.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return source.GetEnumerator();
        }
    }
}

/*
 * Pairs an object with a string so the pair can key a hash-based cache; two keys match only for
 * the same object instance and equal strings.
 */
using Miracle.Expressions;
using System;

namespace Miracle.Expressions
{
    class CacheKey : IEquatable<CacheKey>
    {
        public object Object { get; set; }
        public string Key { get; set; }

        public CacheKey(object obj, string key)
        {
            Object = obj;
            Key = key;
        }

        public bool Equals(CacheKey other)
        {
            // == on the object-typed Object tests reference identity, ignoring any Equals
            // override.
            return object.ReferenceEquals(other, this) || (other != null && other.Object == this.Object && other.Key == this.Key);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as CacheKey);
        }

        public override int GetHashCode()
        {
            int hash = 23;
            hash = hash * Key.GetHashCode();
            hash = hash * Object.GetHashCode();

            return hash;
        }
    }
}

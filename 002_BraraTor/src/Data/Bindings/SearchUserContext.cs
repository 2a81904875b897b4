/*
 * Exposes a SearchUserDO to binding expressions by copying its runtime properties into a
 * name-to-value dictionary once, at construction. Lookups and writes use that copy, so later
 * changes to User are not seen and writes never reach User.
 */
using Miracle.Expressions;
using BraraTor.Data.DO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BraraTor.Data.Bindings
{
    public class SearchUserContext : MiracleBindingContext
    {
        public SearchUserDO User { get; set; }

        public DictionaryContext<object> UserDataDictionary { get; set; }


        /// <summary>
        /// User must be non-null because GetType is called on it. ToDictionary throws
        /// ArgumentException if two properties share a name.
        /// </summary>
        public SearchUserContext(SearchUserDO user)
        {
            this.User = user;
            var props = from property in User.GetType().GetRuntimeProperties()
                        select new
                        {
                            name = property.Name,
                            value = property.GetValue(User, null)
                        };

            var dict = props.ToDictionary(x => x.name, x => x.value);
            this.UserDataDictionary = new DictionaryContext<object>(dict);
        }


        protected override IEnumerable<string> GetKeys()
        {
            return UserDataDictionary.Keys;
        }

        protected override object ResolveIndexer(string key, out bool resolved, object setValue = null, bool doSet = false)
        {

            // Writes go into the snapshot only and then fall through to the lookup, which returns
            // the stored value.
            if (setValue != null || doSet)
            {
                resolved = true;
                UserDataDictionary[key] = setValue;
            }


            if (UserDataDictionary.ContainsKey(key))
            {
                resolved = true;
                return UserDataDictionary[key];
            }

            // IndexOf gives -1 when "][" is absent, so "a[0]" (1 > -1) is evaluated again as
            // "[a[0]]" against this context, while "a[0][1]" (1 > 3 is false) is left unresolved.
            // A key with no "[" gives -1 > -1, which is false.
            if (key.IndexOf("[") > key.IndexOf("]["))
            {
                object result = ExpressionEngine.Eval(this, $"[{key}]", true);
                resolved = true;
                return result;
            }

            // Reached when no entry matches and the key takes no indexer path.
            resolved = false;
            return null;
        }
    }
}

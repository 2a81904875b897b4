/*
 * Resolves an indexer expression such as Item[key] against the data contexts. Resolve first
 * resolves the index sub-expression, then hands each context to CallIndexer, which reads the slot
 * or, when setValue is non-null, writes it first and returns what was written. CallIndexer picks
 * its access path by the context's runtime type: binding contexts and lists of them, string-keyed
 * dictionaries, other IDictionary instances, typed arrays, IList, and otherwise a reflected
 * indexer property that is cached along with the context type it was found on. A null read counts
 * as not resolved.
 */
using Miracle.Expressions;
using Miracle.Expressions.Functions;
using Miracle.Expressions.Types;
using BraraTor.Data.Bindings.Expressions.Compiler;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Miracle.Expressions.Compiler.Parts
{
    internal class IndexerPart : ExpressionPart
    {
        /// <summary>
        /// Only the index expression is exposed as a child; the indexed target comes from the
        /// contexts at resolve time.
        /// </summary>
        public override IEnumerable<ExpressionPart> SubParts
        {
            get
            {
                return new ExpressionPart[] { this.IndexerExpression };
            }
        }

        /// <summary>
        /// The name is taken from the index expression, so Item["Price"] reports whatever name that
        /// expression gives.
        /// </summary>
        public override string SimpleName
        {
            get
            {
                return IndexerExpression.SimpleName;
            }
        }

        internal ExpressionPart IndexerExpression { get; set; }

        /// <summary>
        /// Cached reflected indexer, valid only while ContextType matches the runtime type of the
        /// context being indexed; CallIndexer refreshes both together.
        /// </summary>
        internal System.Reflection.PropertyInfo IndexerProperty { get; set; }

        internal Type ContextType { get; set; }

        /// <summary>
        /// Returns the value from the first context that resolves. When evaluateAllContexts is
        /// false it returns after the first context whatever the outcome, so a miss there is not
        /// retried on later contexts.
        /// </summary>
        internal override object Resolve(ExpressionData expressionData,
                                         out bool resolved,
                                         GroupDataContext running,
                                         bool evaluateAllContexts = true,
                                         object setValue = null)
        {
            if (expressionData != null && this.IndexerExpression != null)
            {
                bool subResolved = false;

                // The index is resolved with default flags and no setValue, because a set targets
                // the indexed slot, not the index expression.
                object index = this.IndexerExpression.Resolve(expressionData, out subResolved, running);

                if (subResolved)
                {
                    foreach (var context in expressionData.Contexts)
                    {
                        var val = CallIndexer(context, index, out resolved, setValue);

                        if (resolved || !evaluateAllContexts)
                        {
                            return val;
                        }
                    }
                }
            }

            // Reached when expressionData or the index expression is null, the index did not
            // resolve, there are no contexts, or every context missed with evaluateAllContexts
            // true.
            resolved = false;

            return null;
        }

        /// <summary>
        /// Each branch leaves obj null and resolved false unless it finds or stores a non-null
        /// value, so callers cannot tell a stored null apart from a missing key.
        /// </summary>
        private object CallIndexer(object context, object index, out bool resolved, object setValue = null)
        {
            object obj = null;

            resolved = false;

            if (context is MiracleBindingContext)
            {
                var bindingContext = context as MiracleBindingContext;

                // Binding contexts are always keyed by string, so a numeric index like 3 is looked
                // up as "3".
                string key = index.ToType<string>();

                if (setValue != null)
                {
                    obj = bindingContext[key] = setValue;
                }
                else
                {
                    obj = bindingContext[key];
                }

                resolved = obj != null;
            }
            else if (context is IList<MiracleBindingContext>)
            {
                // Every binding context in the list is indexed with the same key, and the non-null
                // results are gathered into a new list. For example, with three contexts where two
                // hold the key, the result is a two-element list; if none hold it, the result is
                // null and unresolved. A set writes setValue into every item.
                List<object> objs = new List<object>();
                foreach (var item in context as IList<MiracleBindingContext>)
                {
                    var bindingContext = item as MiracleBindingContext;

                    string key = index.ToType<string>();

                    if (setValue != null)
                    {
                        obj = bindingContext[key] = setValue;
                    }
                    else
                    {
                        obj = bindingContext[key];
                    }

                    if (obj != null)
                    {
                        objs.Add(obj);
                    }
                }

                obj = objs.Count > 0 ? objs : null;
                resolved = objs.Count > 0;
            }
            else if (context is Dictionary<string, object>)
            {
                // This branch comes before the IDictionary branch, so the key is a string and
                // ContainsKey guards the read against a missing-key exception.
                var bindingContext = context as Dictionary<string, object>;

                string key = index.ToType<string>();

                if (setValue != null)
                {
                    obj = bindingContext[key] = setValue;
                }
                else if (bindingContext.ContainsKey(key))
                {
                    obj = bindingContext[key];
                }
                else
                {
                    obj = null;
                }

                resolved = obj != null;
            }
            else if (context is Dictionary<string, string>)
            {
                var bindingContext = context as Dictionary<string, string>;

                string key = index.ToType<string>();
                string value = null;

                if (setValue != null)
                {
                    // Values are stored as strings, and it is the converted string, not the
                    // original setValue, that is returned.
                    bindingContext[key] = value = setValue.ToType<string>();
                    obj = value;
                }
                else if (bindingContext.ContainsKey(key))
                {
                    obj = bindingContext[key];
                }
                else
                {
                    obj = null;
                }

                resolved = obj != null;
            }
            else if (context is IDictionary)
            {
                var bindingContext = context as IDictionary;
                // The key is converted to the dictionary's first generic argument; a non-generic
                // IDictionary has no type arguments, so its key is the index as is.
                var key = context.GetType().GenericTypeArguments.Length > 0 ? index.ToType(context.GetType().GenericTypeArguments[0]) : index;

                // A set assigns through the non-generic indexer and returns setValue unchanged;
                // reads go through Contains first, so a missing key gives null rather than
                // throwing.
                if (setValue != null)
                {
                    bindingContext[key] = obj = setValue;
                }
                else if (bindingContext.Contains(key))
                {
                    obj = bindingContext[key];
                }
                else
                {
                    obj = null;
                }

                resolved = obj != null;
            }
            else
            {
                // An int index is used directly; anything else is parsed from its ToString form.
                // "3" gives intValue 3 and isIndex true, while "a" fails the parse and gives
                // isIndex false, in which case the array branches below do nothing and return
                // unresolved.
                int intValue = index is int
                                ? (int)index
                                : -1;

                bool isIndex = index is int
                               || int.TryParse(index.ToString(), out intValue);

                if (context is object[])
                {
                    if (isIndex)
                    {
                        object[] arrayContext = context as object[];

                        // The write happens before the length check, so after a set the read below
                        // returns the element just stored.
                        if (setValue != null)
                        {
                            arrayContext[intValue] = obj = setValue;
                        }

                        // The length decides the outcome: for a 3-element array, index 2 is read
                        // and resolved, while index 3 gives null and unresolved.
                        if (arrayContext.Length > intValue)
                        {
                            obj = arrayContext[intValue];
                            resolved = true;
                        }
                        else
                        {
                            obj = null;
                            resolved = false;
                        }
                    }
                }
                else if (context is string[])
                {
                    if (isIndex)
                    {
                        string[] arrayContext = context as string[];

                        if (setValue != null)
                        {
                            string value = arrayContext[intValue] = setValue.ToType<string>();
                            obj = value;
                        }

                        if (arrayContext.Length > intValue)
                        {
                            obj = arrayContext[intValue];
                            resolved = true;
                        }
                        else
                        {
                            obj = null;
                            resolved = false;
                        }
                    }
                }
                else if (context is int[])
                {
                    if (isIndex)
                    {
                        int[] arrayContext = context as int[];

                        if (setValue != null)
                        {
                            // The stored value is converted to int, so a setValue of "5" is stored
                            // and returned as 5.
                            obj = arrayContext[intValue] = setValue.ToType<int>();
                        }

                        if (arrayContext.Length > intValue)
                        {
                            obj = arrayContext[intValue];
                            resolved = true;
                        }
                        else
                        {
                            obj = null;
                            resolved = false;
                        }
                    }
                }
                else if (context is double[])
                {
                    if (isIndex)
                    {
                        double[] arrayContext = context as double[];

                        if (setValue != null)
                        {
                            obj = arrayContext[intValue] = setValue.ToType<double>();
                        }

                        if (arrayContext.Length > intValue)
                        {
                            obj = arrayContext[intValue];
                            resolved = true;
                        }
                        else
                        {
                            obj = null;
                            resolved = false;
                        }
                    }
                }
                else if (context is IList && isIndex)
                {
                    // This branch also catches arrays of element types not listed above, since
                    // arrays implement IList. An IList with a non-numeric index falls through to
                    // the reflected indexer instead.
                    IList arrayContext = context as IList;

                    if (setValue != null)
                    {
                        arrayContext[intValue] = obj = setValue;
                    }

                    if (arrayContext.Count > intValue)
                    {
                        obj = arrayContext[intValue];
                        resolved = true;
                    }
                    else
                    {
                        obj = null;
                        resolved = false;
                    }
                }
                else
                {
                    // The lookup is repeated only when the context type changes, so indexing many
                    // contexts of the same type reflects once.
                    if (IndexerProperty == null || ContextType != context.GetType())
                    {
                        IndexerProperty = Utils.GetIndexer(context.GetType());
                        ContextType = context.GetType();
                    }

                    if (IndexerProperty != null)
                    {
                        try
                        {
                            // The value is converted to the indexer's property type and the index
                            // to the type of its first parameter before setting.
                            if (setValue != null)
                            {
                                IndexerProperty.SetValue(context,
                                    setValue.ToType(IndexerProperty.PropertyType),
                                    new[] {
                                        index.ToType(this.IndexerProperty.GetIndexParameters()[0].ParameterType)
                                    });
                            }

                            // If the index cannot be converted to the parameter type, the read is
                            // skipped and the result is unresolved rather than an exception.
                            var tempIndex = index.ToType(this.IndexerProperty.GetIndexParameters()[0].ParameterType, out bool dataResolved);

                            if (dataResolved)
                            {
                                obj = IndexerProperty.GetValue(context, new[] { tempIndex });
                                resolved = true;
                            }
                            else
                            {
                                resolved = false;
                                obj = null;
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception from conversion, setting or getting is turned into an
                            // unresolved null.
                            resolved = false;
                            obj = null;
                        }
                    }
                }
            }

            return obj;
        }

        public override string ToString()
        {
            // Renders as Item[...] around the index expression's own text.
            return string.Format("Item[{0}]", this.IndexerExpression);
        }
    }
}

/*
 * Reads, or with a non-null setValue writes, a named member on the data contexts. For each context
 * it tries three lookups in order: a reflected property, which is cached together with the context
 * type it was found on; the entries of an ExpandoObject; and the listed members of a
 * DynamicObject, accessed through Dynamitey. The first hit is stored in the ResultCache of the
 * parent ExpressionData (or this one if there is no parent) under a key built from the context and
 * the property name, and that cached value is returned. An empty name, or no hit, gives null and
 * unresolved.
 */
using Miracle.Expressions.Functions;
using BraraTor.Data.Bindings.Expressions.Compiler;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;

namespace Miracle.Expressions.Compiler.Parts
{
    internal class PropertyPart : ExpressionPart
    {
        internal string PropertyName { get; set; }

        internal PropertyInfo Property { get; set; }

        internal Type ContextType { get; set; }

        public override string SimpleName
        {
            get
            {
                return PropertyName;
            }
        }

        internal override object Resolve(ExpressionData expressionData,
                                         out bool resolved,
                                         GroupDataContext running,
                                         bool evaluateAllContexts = true,
                                         object setValue = null)
        {
            try
            {
                if (expressionData != null)
                {
                    // Results go into the parent's cache when there is one, so sibling data
                    // sharing a parent see each other's results.
                    var rootExpressionData = expressionData.Parent ?? expressionData;

                    foreach (var context in expressionData.Contexts)
                    {
                        // The key combines the context and the property name, so the same name
                        // read on two contexts gets two entries.
                        var cacheKey = new CacheKey(context, this.PropertyName);

                        if (!string.IsNullOrEmpty(this.PropertyName))
                        {
                            // The cache is checked against the runtime type, so alternating
                            // between contexts of different types repeats the lookup each time.
                            if (Property == null || ContextType != context.GetType())
                            {
                                Property = Utils.GetProperty(context.GetType(), this.PropertyName);
                                ContextType = context.GetType();
                            }

                            if (Property != null)
                            {
                                if (setValue != null)
                                {
                                    // setValue is assigned as is, with no type conversion.
                                    Property.SetValue(context, setValue);
                                }

                                // A reflected property counts as resolved even when its value is
                                // null.
                                resolved = true;
                                rootExpressionData.ResultCache[cacheKey] = Property.GetValue(context);
                                return rootExpressionData.ResultCache[cacheKey];
                            }
                            else if (context is ExpandoObject expandoObject)
                            {
                                // ExpandoObject exposes its members as an IDictionary<string,
                                // object>, so assignment here both adds new members and updates
                                // existing ones.
                                var d = expandoObject as IDictionary<string, object>;
                                if (d != null)
                                {
                                    if (setValue != null)
                                        d[this.PropertyName] = setValue;

                                    // A missing member does not resolve here; the loop moves on to
                                    // the next context unless evaluateAllContexts is false.
                                    if (d.ContainsKey(this.PropertyName))
                                    {
                                        resolved = true;
                                        rootExpressionData.ResultCache[cacheKey] = d[this.PropertyName];
                                        return rootExpressionData.ResultCache[cacheKey];
                                    }
                                }
                            }
                            else if (context is DynamicObject dynamicContext)
                            {
                                var names = dynamicContext.GetDynamicMemberNames();

                                if (dynamicContext != null)
                                {
                                    // A dynamic set reports resolved and returns the value that was
                                    // set.
                                    if (setValue != null)
                                    {
                                        resolved = true;
                                        Dynamitey.Dynamic.InvokeSet(dynamicContext, this.PropertyName, setValue);
                                        rootExpressionData.ResultCache[cacheKey] = setValue;
                                        return rootExpressionData.ResultCache[cacheKey];
                                    }
                                    else if (names != null && names.Contains(this.PropertyName))
                                    {
                                        resolved = true;
                                        rootExpressionData.ResultCache[cacheKey] = Dynamitey.Dynamic.InvokeGet(dynamicContext, this.PropertyName);
                                        return rootExpressionData.ResultCache[cacheKey];
                                    }
                                }
                            }
                        }

                        // With evaluateAllContexts false, only the first context is tried.
                        if (!evaluateAllContexts)
                            break;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            resolved = false;

            return null;
        }

        public override string ToString()
        {
            return PropertyName;
        }
    }
}

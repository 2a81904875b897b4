/*
 * Joins the sequence on top of the caller's context stack with a second sequence taken from the
 * first parameter, in one of five modes fixed by each subclass through Type. Invoke hands over to
 * Join, which pairs the items of the two sequences in a nested loop. For each pair, it pushes a
 * shared JoinContext onto a sub-evaluation's context stack so the optional predicate can read both
 * items. Join collects the matching pairs, plus padded rows for outer joins. Normalize then turns
 * every pair into a flat Selection row.
 */
namespace Miracle.Expressions.Functions.Globals {
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using Miracle.Expressions.Compiler.Parts;
    using Miracle.Expressions.Types;

    internal abstract class BaseJoin : Function {
        /// <summary>
        /// Holds one pair during the join. The left/right properties are second names for the same
        /// item1/item2 slots, so setting left changes item1.
        /// </summary>
        public class JoinContext {
            public object item1 {
                get;
                set;
            }

            public object item2 {
                get;
                set;
            }

            public object left {
                get {
                    return this.item1;
                }

                set {
                    this.item1 = value;
                }
            }

            public object right {
                get {
                    return this.item2;
                }

                set {
                    this.item2 = value;
                }
            }
        }

        /// <summary>
        /// Modes for the pairing. Take a context of [a,b], a parameter of [x,y], and a predicate
        /// true only for (a,x). REGULAR ignores the predicate and yields all four pairs. INNER
        /// yields (a,x). LEFT yields (a,x),(b,null). RIGHT yields (a,x),(null,y). FULL yields
        /// (a,x),(b,null),(null,y).
        /// </summary>
        internal enum JoinType {
            REGULAR,
            FULL,
            INNER,
            LEFT,
            RIGHT
        }

        /// <summary>
        /// Read by Invoke on every call, so each subclass always runs one fixed mode.
        /// </summary>
        protected abstract JoinType Type {
            get;
        }

        public override int MinParameters {
            get {
                return 2;
            }
        }

        public override int MaxParameters {
            get {
                return 2;
            }
        }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
            return this.Join(expressionData, parameters, this.Type, out resolved, running);
        }

        /// <summary>
        /// Returns a List&lt;object&gt; of Selection rows with resolved true. If the context is not
        /// IEnumerable, or either side is not a sequence after the switch, it returns the context
        /// itself with resolved false.
        /// </summary>
        internal object Join(ExpressionData expressionData, List<ExpressionPart> joinParams, JoinType type, out bool resolved, GroupDataContext running = null) {
            object context = expressionData.Contexts.Peek();
            ExpressionData subData = expressionData.ToSubEx(null);
            // The predicate is resolved once per pair in subData, with a different JoinContext on
            // top each time, so caching is turned off for these resolutions.
            subData.CacheEnabled = false;

            if (context is IEnumerable) {
                bool parameterResolved = false;
                object leftObject = null;

                if (joinParams.Count > 0) {
                    leftObject = joinParams[0].Resolve(expressionData, out parameterResolved, running);
                }

                IEnumerable leftItems = null;
                IEnumerable rightItems = null;
                ExpressionPart predicate = null;

                switch (type) {
                    case JoinType.REGULAR:
                    case JoinType.FULL:
                    case JoinType.INNER:
                        leftItems = context as IEnumerable;
                        rightItems = leftObject as IEnumerable;
                        // REGULAR never takes the second parameter, so every pair matches and the
                        // result is the cross product.
                        predicate = type == JoinType.REGULAR ? null : (joinParams.Count > 1 ? joinParams[1] : null);
                        break;
                    case JoinType.LEFT:
                        leftItems = context as IEnumerable;
                        rightItems = leftObject as IEnumerable;
                        predicate = joinParams.Count > 1 ? joinParams[1] : null;
                        break;
                    // For RIGHT, the outer loop walks the parameter's items and the inner loop
                    // walks the context. Rows therefore come grouped by parameter item, and every
                    // parameter item appears at least once.
                    case JoinType.RIGHT:
                        leftItems = leftObject as IEnumerable;
                        rightItems = context as IEnumerable;
                        predicate = joinParams.Count > 1 ? joinParams[1] : null;
                        break;
                }

                bool retried = false;
                bool inItem = false;

                // If an InvalidOperationException escapes while no pair is pushed, the whole join
                // starts again from an empty result. If it escapes during a pair, the pushed
                // context is popped first so the stack stays balanced, and then it is rethrown.
                while (!retried) {
                    try {
                        if (leftItems != null && rightItems != null) {
                            List<JoinContext> result = new List<JoinContext>();

                            int leftIndex = 0;

                            // One JoinContext is mutated and pushed for every pair. A match is
                            // therefore copied into a new JoinContext, because jc is overwritten
                            // by the next pair.
                            JoinContext jc = new JoinContext();
                            HashSet<int> matchedRights = new HashSet<int>();

                            foreach (object left in leftItems) {
                                List<JoinContext> rights = new List<JoinContext>();
                                int rightIndex = 0;
                                foreach (object right in rightItems) {
                                    // The swap means item1 always holds the context's element and
                                    // item2 the parameter's element, whichever sequence drives the
                                    // outer loop.
                                    jc.item1 = type == JoinType.RIGHT ? right : left;
                                    jc.item2 = type == JoinType.RIGHT ? left : right;

                                    subData.Contexts.Push(jc);
                                    inItem = true;

                                    // With no predicate every pair matches; otherwise only a
                                    // resolved predicate that returns true yields a match.
                                    bool runConditionSun = predicate == null;
                                    bool conditional = predicate == null || (bool)predicate.Resolve<bool>(subData, out runConditionSun, running);

                                    if (runConditionSun && conditional) {
                                        // Records the inner position, not the item, so the FULL
                                        // pass below can find unmatched inner items by index.
                                        matchedRights.Add(rightIndex);
                                        rights.Add(new JoinContext {
                                            item1 = jc.item1,
                                            item2 = jc.item2
                                        });
                                    }

                                    subData.Contexts.Pop();
                                    inItem = false;
                                    rightIndex++;
                                }

                                if (rights.Count > 0) {
                                    foreach (JoinContext joined in rights) {
                                        result.Add(joined);
                                    }
                                } else {
                                    // Only outer joins keep an unmatched outer item, padded with
                                    // null on the missing side.
                                    switch (type) {
                                        case JoinType.FULL:
                                        case JoinType.LEFT:
                                        case JoinType.RIGHT:

                                            result.Add(new JoinContext {
                                                item1 = type == JoinType.RIGHT ? null : left,
                                                item2 = type == JoinType.RIGHT ? left : null
                                            });
                                            break;
                                    }
                                }

                                leftIndex++;
                            }

                            // FULL also keeps the right items that matched no left item.
                            if (type == JoinType.FULL) {
                                int index = 0;
                                foreach (object right in rightItems) {
                                    // Walks rightItems a second time and counts positions again.
                                    // The sequence must yield the same items in the same order as
                                    // in the first pass for the indexes to line up.
                                    if (!matchedRights.Contains(index++)) result.Add(new JoinContext { item2 = right });
                                }
                            }

                            resolved = true;
                            return Normalize(result);
                        } 
                        retried = true;
                    } catch (InvalidOperationException) {
                        if (inItem) {
                            subData.Contexts.Pop();
                            throw;
                        }
                    }
                }
            }

            resolved = false;
            return context;
        }

        /// <summary>
        /// Turns each pair into one Selection. A side that is already a Selection is spread into
        /// it, so joining a two-item row with z gives a three-item row. A null side is kept as a
        /// null element.
        /// </summary>
        private static List<object> Normalize(List<JoinContext> items) {
            List<object> result = new List<object>();

            foreach (JoinContext contexts in items) {
                Selection selection = new Selection();

                if (contexts.item1 is Selection) {
                    foreach (object item in (contexts.item1 as Selection)) {
                        selection.Add(item);
                    }
                } else {
                    selection.Add(contexts.item1);
                }

                if (contexts.item2 is Selection) {
                    foreach (object item in (contexts.item2 as Selection)) {
                        selection.Add(item);
                    }
                } else {
                    selection.Add(contexts.item2);
                }

                result.Add(selection);
            }

            return result;
        }

        private object[] ToArray(object v) {
            return v is object[] ? v as object[] : new object[] { v };
        }
    }
}

/*
 * Holds one expression's text with the stack of contexts it is resolved against, and tracks change
 * notifications from objects that resolution touched. The constructors push the global context and
 * then the page context, so the page context sits on top, and they rewrite the text to legacy
 * syntax once when legacy mode is on. ToSubEx makes sub-expressions that copy the context stack,
 * point Parent at an ancestor and are held weakly so Destroy can tear them down. When
 * MonitorExpression is set, MonitorIfRequired attaches PropertyChanged or CollectionChanged
 * handlers kept in weak handler records, and each notification travels up through NotifyChanged to
 * every Parent's Changed event.
 */
using Miracle.Expressions.Compiler.Parts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;


namespace Miracle.Expressions
{
    /// <summary>
    /// Equality and hash code depend only on the Expression text, so two instances with different
    /// contexts or modes compare equal.
    /// </summary>
    public class ExpressionData : IDisposable
    {
        /// <summary>
        /// outerContext is the monitored object, subContext is the event sender, and expression is
        /// the Expression text of whichever instance raises the event.
        /// </summary>
        public delegate void ExpressionComponentChangedHandler(object outerContext, object subContext, string propertyName, string expression);

        private MiracleBindingContext pageContext;
        private MiracleBindingContext globalContext;

        /// <summary>
        /// Records of CollectionChanged handlers this instance attached; IsBound scans them so each
        /// collection gets at most one handler from this instance.
        /// </summary>
        List<HandlerRecord> boundCollections = new List<HandlerRecord>();
        /// <summary>
        /// Records of PropertyChanged handlers; because IsBound checks only the object, an object
        /// keeps the propertyName of its first Monitor call and later calls for other names on it
        /// attach nothing.
        /// </summary>
        List<HandlerRecord> boundObjects = new List<HandlerRecord>();
        /// <summary>
        /// Held weakly so sub-expressions can be collected; DestroySubParts destroys only those
        /// still alive.
        /// </summary>
        List<WeakReference<ExpressionData>> subExpressions = new List<WeakReference<ExpressionData>>();

        /// <summary>
        /// ExpressionEngine.Eval clears this before each evaluation, and Destroy clears it too.
        /// </summary>
        private Dictionary<CacheKey,object> resultCache = new Dictionary<CacheKey,object>();
        internal Dictionary<CacheKey, object> ResultCache 
        {
            get { return resultCache;}
            set { resultCache = value; }
        }

        /// <summary>
        /// ToSubEx sets this to the creator's Parent when there is one, otherwise to the creator,
        /// so sub-expressions of sub-expressions all point at the same ancestor.
        /// </summary>
        public ExpressionData Parent{ get; set; }

        public string Expression { get; set; }
        /// <summary>
        /// ExpressionEngine.Eval pushes its call context here only when it is not already present,
        /// and pops it again in a finally block.
        /// </summary>
        public Stack<object> Contexts { get; set; }
        /// <summary>
        /// When false, ExpressionEngine.Eval resolves against object instead of the requested
        /// target type.
        /// </summary>
        public bool ConvertType { get; set; }

        /// <summary>
        /// Defaults to false, and MonitorIfRequired attaches nothing unless it is set; ToSubEx does
        /// not copy it, but Function.ResolveParameter monitors through the Parent instead.
        /// </summary>
        public bool MonitorExpression { get; set; }
        public bool CacheEnabled { get; set; }


        public event ExpressionComponentChangedHandler Changed;

        public bool LegacyMode { get; set; }
        /// <summary>
        /// Guards ToLegacyIfNeeded so the rewrite runs at most once; ToSubEx passes it on, so even
        /// a new text given to ToSubEx is not rewritten when the creator was already legacy.
        /// </summary>
        public bool IsAlreadyLegacy { get; set; }

        /// <summary>
        /// Static, so a single subscriber list is shared by every instance; OnControlDestroyed
        /// raises it with a null sender and the destroyed object as the argument.
        /// </summary>
        protected static event EventHandler<Object> ControlDestroyed;

        public static void OnControlDestroyed(object control)
        {
            if (ControlDestroyed != null)
                ControlDestroyed(null, control);
        }

        /// <summary>
        /// Create the string that can be evaluated by the ExpressionEngine
        /// </summary>
        /// <param name="expression">The original expression</param>
        /// <param name="pageContext">The context of current page that will be search first for variables</param>
        /// <param name="globalContext">The global context where the last search will be done for variables and functions</param>
        /// <param name="legacyMode">If the createable string will use th legacy syntax or new syntax</param>
        /// <param name="convertType">Whether the requested target type is used when the expression is resolved</param>
        public ExpressionData(string expression, MiracleBindingContext pageContext, MiracleBindingContext globalContext, bool legacyMode = true, bool convertType = true)
            : this(expression, pageContext, globalContext, legacyMode, convertType, false)
        {
            CacheEnabled = true;
        }
        
        /// <summary>
        /// Create the string that can be evaluated by the ExpressionEngine
        /// </summary>
        /// <param name="expression">The original expression</param>
        /// <param name="pageContext">The context of current page that will be search first for variables</param>
        /// <param name="globalContext">The global context where the last search will be done for variables and functions</param>
        /// <param name="legacyMode">If the createable string will use th legacy syntax or new syntax</param>
        /// <param name="convertType">Whether the requested target type is used when the expression is resolved</param>
        private ExpressionData(string expression, Stack<object> contexts,MiracleBindingContext pageContext, MiracleBindingContext globalContext, bool legacyMode, bool convertType = true)
            : this(expression, contexts, pageContext, globalContext, legacyMode, convertType, false)
        {
            CacheEnabled = true;
        }
        private ExpressionData(string expression, MiracleBindingContext pageContext, MiracleBindingContext globalContext, bool legacyMode, bool convertType = true, bool isAlreadyLegacy = false)
        {
            this.Expression = expression;
            this.ConvertType = convertType;
            this.globalContext = globalContext;
            this.pageContext = pageContext;

            this.IsAlreadyLegacy = isAlreadyLegacy;
            this.LegacyMode = legacyMode;

            CacheEnabled = true;

            // Global is pushed before page so the page context ends up on top of the stack.
            this.Contexts = new Stack<object>();
            if (globalContext != null)
                this.Contexts.Push(globalContext);

            if (pageContext != null)
                this.Contexts.Push(pageContext);

            // Runs last because it reads both LegacyMode and IsAlreadyLegacy, which must be set
            // first.
            ToLegacyIfNeeded();
        }
        private ExpressionData(string expression, Stack<object> contexts, MiracleBindingContext pageContext, MiracleBindingContext globalContext, bool legacyMode, bool convertType = true, bool isAlreadyLegacy = false)
        {
            this.Expression = expression;
            this.ConvertType = convertType;
            this.globalContext = globalContext;
            this.pageContext = pageContext;
            // Enumerating a stack yields the top first, so a single copy would reverse the order;
            // the second copy restores it, and the new stack is independent of the caller's.
            this.Contexts = new Stack<object>(new Stack<object>(contexts));
            this.IsAlreadyLegacy = isAlreadyLegacy;
            this.LegacyMode = legacyMode;
            CacheEnabled = true;
            ToLegacyIfNeeded();
        }
        
        /// <summary>
        /// Unbinds every record whose object is the destroyed one, and removes them only after both
        /// loops, because removing inside a foreach would invalidate its enumerator.
        /// </summary>
        private void ExpressionData_ControlDestroyed(object sender, object boundObject)
        {
            List<HandlerRecord> removeList = new List<HandlerRecord>();

            foreach (var item in boundCollections)
            {
                if (item.CheckBound(boundObject))
                {
                    removeList.Add(item);
                    item.Unbind();
                }
            }
            foreach (var item in boundObjects)
            {
                if (item.CheckBound(boundObject))
                {
                    removeList.Add(item);
                    item.Unbind();
                }
            }



            foreach (var item in removeList)
            {
                // Each record lives in just one of the two lists; Remove on the other list returns
                // false and changes nothing.
                boundCollections.Remove(item);
                boundObjects.Remove(item);
            }
        }
        
        public ExpressionData ToSubEx(object currentContext = null)
        {
            return ToSubEx(Expression, currentContext);
        }

        /// <summary>
        /// The current context is pushed only when it is not null, is neither the page nor the
        /// global context, and is not already on the copied stack, so it never appears twice.
        /// </summary>
        public ExpressionData ToSubEx(string newExpression, object currentContext = null)
        {
            ExpressionData newExData = new ExpressionData(newExpression, Contexts,this.pageContext, this.globalContext, this.LegacyMode, this.ConvertType, IsAlreadyLegacy);
            if (currentContext != null 
                && currentContext != pageContext
                && currentContext != globalContext
                && !newExData.Contexts.Contains(currentContext))
                newExData.Contexts.Push(currentContext);

            newExData.Parent = (this.Parent!=null? this.Parent:this);
            newExData.CacheEnabled = this.CacheEnabled;
            subExpressions.Add(new WeakReference<ExpressionData>(newExData));
            
            return newExData;
        }

        private void subExpressionData_Changed(object context, string propertyName, string expression)
        {
            NotifyChanged(context, context, expression);
        }
        
        /// <summary>
        /// Raises this instance's Changed with its own Expression text, then repeats the call on
        /// Parent, so each ancestor reports the same change with its own text.
        /// </summary>
        internal void NotifyChanged(object context, object subContext, string propertyName)
        {
            if (Changed != null)
                Changed(context, subContext, propertyName, Expression);

            if (Parent != null)
                Parent.NotifyChanged(context, subContext, propertyName);
        }
        
        internal void Monitor(string propertyName,INotifyPropertyChanged bindableResult)
        {
            if (!IsBound(bindableResult))
            {
                PropertyChangedEventHandler handler = (sender, e) =>
                {
                    // Matches equal names, or names equal once quotes inside brackets are dropped,
                    // e.g. a monitored Item["x"] becomes Item[x] and matches an event named
                    // Item[x].
                    if (propertyName != null && e.PropertyName != null
                        && (
                                (propertyName.Equals(e.PropertyName)) || //propertyName could be [prop]
                                (propertyName.Replace("[\"", "[").Replace("\"]", "]").Equals(e.PropertyName))//e.PropertyName could be [prop])
                        ))
                    {
                        NotifyChanged(bindableResult, sender, e.PropertyName);
                    }
                    else if (e.PropertyName != null && e.PropertyName.StartsWith(propertyName + "["))
                    {
                        NotifyChanged(bindableResult, sender, e.PropertyName);
                    }
                };
                // Only a weak reference to the handler is stored, so the event subscription on the
                // source is what keeps this lambda alive.
                bindableResult.PropertyChanged += handler;
                AddHandler(bindableResult, handler);
            }
        }

        internal void Monitor(INotifyCollectionChanged bindableResult)
        {
            if (!IsBound(bindableResult))
            {
                NotifyCollectionChangedEventHandler handler = (sender, e) =>
                {
                    // Collection changes are reported with "." as the property name, since they
                    // concern the collection as a whole.
                    NotifyChanged(bindableResult, sender, ".");
                };
                bindableResult.CollectionChanged += handler;
                AddHandler(bindableResult, handler);
            }
        }

        /// <summary>
        /// CheckBound compares by reference, and records whose object has been collected never
        /// match.
        /// </summary>
        private bool IsBound(INotifyCollectionChanged obj)
        {
            foreach (var item in boundCollections)
            {
                if (item.CheckBound(obj))
                {
                    return true;
                }
            }
            return false;
        }
        private bool IsBound(INotifyPropertyChanged obj)
        {
            foreach (var item in boundObjects)
            {
                if (item.CheckBound(obj))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Both the object and the handler are held weakly, so a record does not keep a monitored
        /// object alive.
        /// </summary>
        internal void AddHandler(INotifyPropertyChanged bindableResult, PropertyChangedEventHandler handler)
        {
            boundObjects.Add(new ObjectHandlerRecord()
            {
                Object = new WeakReference<INotifyPropertyChanged>(bindableResult),
                Handler = new WeakReference<PropertyChangedEventHandler>(handler)
            });
        }
        internal void AddHandler(INotifyCollectionChanged bindableResult, NotifyCollectionChangedEventHandler handler)
        {
            boundCollections.Add(new CollectionHandlerRecord()
            {
                Object = new WeakReference<INotifyCollectionChanged>(bindableResult),
                Handler = new WeakReference<NotifyCollectionChangedEventHandler>(handler)
            });
        }

        /// <summary>
        /// Unbinds from a copy of each list and then clears it; records whose object or handler has
        /// already been collected are dropped without unsubscribing.
        /// </summary>
        public void UnBindHandlers()
        {
            while (boundObjects.Count > 0)
            {
                foreach (var item in new List<HandlerRecord>(boundObjects))
                {
                    item.Unbind();
                }
                boundObjects.Clear();
            }

            while (boundCollections.Count > 0)
            {
                foreach (var item in new List<HandlerRecord>(boundCollections))
                {
                    item.Unbind();
                }
                boundCollections.Clear();
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is ExpressionData)
            {
                ExpressionData other = obj as ExpressionData;
                return Expression == other.Expression;
            }
            return false;
        }

        public override int GetHashCode()
        {
            int hash = 13;
            // Expression must be non-null here; the arithmetic wraps on overflow in the default
            // unchecked context.
            hash = (hash * 7) + Expression.GetHashCode();
            return hash;
        }
        /// <summary>
        /// Sets IsAlreadyLegacy before calling ExpressionCompiler.ProcessLegacy, so later calls on
        /// the same instance skip the rewrite.
        /// </summary>
        private void ToLegacyIfNeeded()
        {
            if (!IsAlreadyLegacy && LegacyMode)
            {
                IsAlreadyLegacy = true;
                Expression = Compiler.ExpressionCompiler.ProcessLegacy(Expression);
            }
        }

        public void Dispose()
        {
            Destroy();
        }
        /// <summary>
        /// Clears contexts and cache, detaches all handlers, destroys live sub-expressions and
        /// drops both binding contexts; a second call finds empty lists and does nothing further.
        /// </summary>
        public void Destroy()
        {
            Contexts.Clear();
            ResultCache.Clear();
            UnBindHandlers();
            DestroySubParts();
            ControlDestroyed -= ExpressionData_ControlDestroyed;
            globalContext = null;
            pageContext = null;
        }
        /// <summary>
        /// Each live sub-expression's Destroy in turn calls its own DestroySubParts, so the whole
        /// tree of sub-expressions is torn down.
        /// </summary>
        public void DestroySubParts()
        {
            while (subExpressions.Count > 0)
            {
                foreach (var item in new List<WeakReference<ExpressionData>>(subExpressions))
                {
                    ExpressionData exData;

                    if (item.TryGetTarget(out exData))
                    {
                        exData.Destroy();
                    }
                }
                subExpressions.Clear();
            }
        }

        public override string ToString()
        {
            return Expression;
        }

        ~ExpressionData()
        {
            Dispose();
        }

        /// <summary>
        /// Collections are monitored as a whole; for property notifiers the name comes from a
        /// PropertyPart's PropertyName or an IndexerPart's text, and any other part yields no name
        /// and attaches nothing. An object implementing both interfaces gets both handlers.
        /// </summary>
        internal void MonitorIfRequired(ExpressionPart item, object currentContext)
        {
            string propertyName = null;
            if (MonitorExpression)
            {
                if (currentContext is INotifyCollectionChanged)
                {
                    Monitor(currentContext as INotifyCollectionChanged);
                }

                if (currentContext is INotifyPropertyChanged && item != null)
                {
                    if (item is PropertyPart)
                        propertyName = (item as PropertyPart).PropertyName;
                    else if (item is IndexerPart)
                        propertyName = item.ToString();

                    if (propertyName != null)
                        Monitor(propertyName, currentContext as INotifyPropertyChanged);
                }
            }
        }

        /// <summary>
        /// Common base so ExpressionData_ControlDestroyed and UnBindHandlers can treat property and
        /// collection records alike.
        /// </summary>
        internal abstract class HandlerRecord
        {
            internal abstract void Unbind();
            internal abstract bool CheckBound(object obj);
        }

        internal class ObjectHandlerRecord : HandlerRecord
        {
            public WeakReference<INotifyPropertyChanged> Object { get; set; }
            public WeakReference<PropertyChangedEventHandler> Handler { get; set; }

            /// <summary>
            /// Does nothing when either the object or the handler has already been collected.
            /// </summary>
            internal override void Unbind()
            {
                INotifyPropertyChanged bindableParent;
                if (Object.TryGetTarget(out bindableParent))
                {
                    PropertyChangedEventHandler bindableHandler;
                    if (Handler.TryGetTarget(out bindableHandler))
                    {
                        bindableParent.PropertyChanged -= bindableHandler;
                    }
                }
            }

            /// <summary>
            /// Uses reference equality, and returns false once the object has been collected.
            /// </summary>
            internal override bool CheckBound(object obj)
            {
                INotifyPropertyChanged bindableParent;
                if (Object.TryGetTarget(out bindableParent))
                {
                    return bindableParent == obj;
                }
                return false;
            }
        }

        internal class CollectionHandlerRecord : HandlerRecord
        {
            public WeakReference<INotifyCollectionChanged> Object { get; set; }
            public WeakReference<NotifyCollectionChangedEventHandler> Handler { get; set; }

            /// <summary>
            /// Does nothing when either the collection or the handler has already been collected.
            /// </summary>
            internal override void Unbind()
            {
                INotifyCollectionChanged bindableCollParent;
                if (Object.TryGetTarget(out bindableCollParent))
                {
                    NotifyCollectionChangedEventHandler handler;
                    if (Handler.TryGetTarget(out handler))
                    {
                        bindableCollParent.CollectionChanged -= handler;
                    }
                }
            }

            internal override bool CheckBound(object obj)
            {
                INotifyCollectionChanged bindableCollParent;
                if (Object.TryGetTarget(out bindableCollParent))
                {
                    return bindableCollParent == obj;
                }
                return false;
            }
        }
    }
}

using Miracle.Expressions.Compiler;
using Miracle.Expressions.Compiler.Parts;
using Miracle.Expressions.Functions;
using Miracle.Expressions.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Miracle.Expressions
{
    /// <summary>
    /// All Eval overloads are static. Compiled expressions are cached by text and legacy mode in a
    /// static dictionary shared by every caller.
    /// </summary>
    public class ExpressionEngine
    {
        private static ExpressionEngine instance;
        private const bool DEFAULT_LEGACY_MODE = true;

        private static Dictionary<Type, PropertyInfo> indexerCache = new Dictionary<Type, PropertyInfo>();
        private static Dictionary<Type, IEnumerable<PropertyInfo>> propertyCache = new Dictionary<Type, IEnumerable<PropertyInfo>>();
        private static List<object> boundedObjects = new List<object>();

        private static Dictionary<(string, bool), ExpressionPart> expressionCache = new Dictionary<(string, bool), ExpressionPart>();

        /// <summary>
        /// Lazily created shared instance; the public constructor still allows other instances.
        /// </summary>
        public static ExpressionEngine getInstance()
        {
            if (instance == null)
                instance = new ExpressionEngine();
            return instance;
        }
        public ExpressionEngine()
        {

        }
        static Dictionary<string, ExpAnalyzer> dict = new Dictionary<string, ExpAnalyzer>();
        static long expCount = 0;
        
        /// <summary>
        /// Evaluate a expression using the string directly extending the ExpressionData 
        /// </summary>
        /// <param name="context">The context for evaluate the expression</param>
        /// <param name="data">The complex object describing the entire expression context</param>
        /// <param name="setValue">The value to act as the setter for the Evaluate</param>
        /// <returns>The value of the evaluated expression</returns>
        public static T Eval<T>(object context, ExpressionData data, object setValue = null)
        {
            return TypeMapper.ToType<T>(Eval(context, data, typeof(T), setValue));
        }

        public static T Eval<T>(object context, string expression, MiracleBindingContext globalContext, bool legacyMode = DEFAULT_LEGACY_MODE)
        {

            return Eval<T>(context, expression, null, globalContext, legacyMode);
        }
        public static T Eval<T>(object context, string expression, bool legacyMode = DEFAULT_LEGACY_MODE)
        {
            return Eval<T>(context, expression, null, null, legacyMode);
        }
        public static object Eval(object context, string expression, bool legacyMode = DEFAULT_LEGACY_MODE)
        {
            return Eval(context, expression, null, null, typeof(object), legacyMode);
        }
        public static object Eval(object context, string expression, Type targetType, bool legacyMode = DEFAULT_LEGACY_MODE, object setValue = null)
        {
            return Eval(context, expression, null, null, targetType, legacyMode, setValue);
        }


        public static T Eval<T>(object context, string expression, MiracleBindingContext pageContext, MiracleBindingContext globalContext, bool legacyMode = DEFAULT_LEGACY_MODE)
        {
            return TypeMapper.ToType<T>(Eval(context, expression, pageContext, globalContext, typeof(T), legacyMode));
        }
        /// <summary>
        /// A new ExpressionData is built on each call, and context is pushed above the page and
        /// global contexts.
        /// </summary>
        public static object Eval(object context, string expression, MiracleBindingContext pageContext, MiracleBindingContext globalContext, Type targetType, bool legacyMode = DEFAULT_LEGACY_MODE, object setValue = null)
        {
            ExpressionData data = new ExpressionData(expression, pageContext, globalContext, legacyMode);
            if (context != null)
            {
                data.Contexts.Push(context);
            }

            return Eval(context, data, targetType, setValue);
        }
        
        /// <summary>
        /// Evaluate a expression using the ExpressionData
        /// </summary>
        /// <param name="context">The context for evaluate the expression</param>
        /// <param name="data">The complex object describing the entire expression context</param>
        /// <param name="setValue">The value to act as the setter for the Evaluate</param>
        /// <returns>The value of the evaluated expression</returns>
        public static object Eval(object context, ExpressionData data, Type targetType, object setValue = null)
        {
            bool pushed = context != null && !data.Contexts.Contains(context);
            if (pushed)
                data.Contexts.Push(context);
            data.ResultCache.Clear();
            try
            {
                return ValueFor(context, data, (targetType != null && data.ConvertType ? targetType : typeof(object)), setValue);
            }
            finally
            {
                if (pushed) data.Contexts.Pop();
            }
        }

        /// <summary>
        /// The cache key is the Expression text after any legacy rewrite, together with LegacyMode,
        /// since the same text compiles differently in the two modes.
        /// </summary>
        private static object ValueFor(object subject, ExpressionData data, Type targetType, object setValue = null)
        {

            try
            {
                ExpressionPart miracleExpression;

                var key = (data.Expression, data.LegacyMode);
                if (expressionCache.ContainsKey(key))
                {
                    miracleExpression = expressionCache[key];
                }
                else
                {
                    miracleExpression = ExpressionCompiler.Compile(data.Expression, new ExpressionCompiler.CompileFlags() { LegacyMode = data.LegacyMode });
                    expressionCache[key] = miracleExpression;
                }

                bool resolved;
                object result = miracleExpression.Resolve(data, out resolved, targetType, true, setValue);

                return result;

            }

            catch (Exception)
            {
                throw;
            }
        }
    }

    /// <summary>
    /// Setting TotalExecutionTime recomputes the average with integer division, so Count must
    /// already be nonzero. For example, a total of 250 with Count 4 gives 62.
    /// </summary>
    public class ExpAnalyzer
    {
        public int Count { get; set; }
        public long FirstExecutionTime { get; set; }
        private long _TotalExecutionTime;
        public long TotalExecutionTime { 
            get{
                return _TotalExecutionTime;
            }
            set{
                _TotalExecutionTime = value;
                AverageExecutionTime = _TotalExecutionTime / Count;
            }
        }
        long AverageExecutionTime;
        public override string ToString()
        {
            return string.Format("Count:{0} First ExecutionTime:{1} Total ExecutionTime:{2} Average ExecutionTime:{3}", Count, FirstExecutionTime, TotalExecutionTime, AverageExecutionTime);
        }
    }
}

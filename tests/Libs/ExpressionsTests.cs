/*
 * Tests an expression engine evaluated against a fixed object graph. The graph covers property
 * paths, indexers, operators, switch blocks, built-in functions, list queries, culture-independent
 * decimal parsing, write-back through paths and indexers, change monitoring, custom type mappers
 * and parse errors. Most tests go through a helper that builds a new Ctx for each call and
 * flattens the result to invariant text, so nested lists compare as plain strings. Tests that
 * change culture or the mapper registry restore them in a finally block so later tests see the
 * defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Miracle.Expressions;
using Miracle.Expressions.Error;
using Miracle.Expressions.Types;
using Xunit;

namespace BraraTor.Tests.Libs
{
    public class ExpressionsTests
    {
        /// <summary>
        /// Query input for the list tests; N is nullable so aggregates must skip a missing value,
        /// and H is a short so sums must widen it.
        /// </summary>
        public class Row
        {
            public string Cat { get; set; }
            public string Name { get; set; }
            public int? N { get; set; }
            public short H { get; set; }
            /// <summary>
            /// Show prints rows through this, so a sorted row list appears as its names, for
            /// example [b,a,c].
            /// </summary>
            public override string ToString() => Name;
        }

        public class Bag
        {
            readonly Dictionary<string, object> d = new Dictionary<string, object>();
            /// <summary>
            /// A missing key reads as null instead of throwing, and the setter adds or overwrites,
            /// which lets the write-back test store under a new key.
            /// </summary>
            public object this[string k] { get => d.TryGetValue(k, out var v) ? v : null; set => d[k] = value; }
        }

        public class Ctx
        {
            public string S { get; set; } = "hello(world)";
            public int[] Arr { get; set; } = { 10, 20, 30 };
            public string[] Tags { get; set; } = { "p", "q" };
            public string[] Tags2 { get; set; } = { "q", "r" };
            /// <summary>
            /// Above int.MaxValue, so "U + 1" and "N * U" show whether arithmetic keeps the
            /// unsigned or a wider type instead of wrapping.
            /// </summary>
            public uint U { get; set; } = 4000000000u;
            /// <summary>
            /// Set at construction, so "Day.IsToday()" sees the current day.
            /// </summary>
            public DateTime Day { get; set; } = DateTime.Now;
            public Row Child { get; set; } = new Row { Name = "kid" };
            public Bag Bag { get; } = new Bag();
            public Hashtable Table { get; } = new Hashtable { ["k"] = "v" };
            public ObservableCollection<string> L { get; } = new ObservableCollection<string>();
            public List<Row> Rows { get; set; } = new List<Row> {
                new Row { Cat = "x", Name = "a", N = 1, H = 1 },
                new Row { Cat = "x", Name = "b", N = null, H = 2 },
                new Row { Cat = "y", Name = "c", N = 5, H = 3 } };
            /// <summary>
            /// When each Cat and Name pair is joined with a comma, both addresses read "Main
            /// St,5,Oslo"; grouping must still keep them as two keys.
            /// </summary>
            public List<Row> Addresses { get; set; } = new List<Row> {
                new Row { Cat = "Main St,5", Name = "Oslo" },
                new Row { Cat = "Main St", Name = "5,Oslo" } };
        }

        // Lists print as [a,b], everything else invariant.
        static string Show(object o) => o is IEnumerable e && !(o is string)
            ? "[" + string.Join(",", e.Cast<object>().Select(Show)) + "]"
            : Convert.ToString(o, CultureInfo.InvariantCulture);

        /// <summary>
        /// A fresh Ctx per call keeps writes and monitored state from leaking between test cases;
        /// false is the same mode flag that makes "8 % 3" return 2.
        /// </summary>
        static string Eval(string expression) => Show(ExpressionEngine.Eval(new Ctx(), expression, false));

        [Theory]
        [InlineData("Child.Name", "kid")]
        [InlineData("Arr[1]", "20")]
        [InlineData("Table[\"k\"]", "v")]
        [InlineData("Arr[0] * 2 + 1 > 20 & \"world\" ~ S", "True")]
        [InlineData("U + 1", "4000000001")]
        [InlineData("Arr[0]{10 = \"ten\", #default = \"other\"}", "ten")]
        [InlineData("Arr[1]{10 = \"ten\", #default = \"other\"}", "other")]
        public void PathIndexerOperatorAndSwitch(string expression, string expected)
        {
            Assert.Equal(expected, Eval(expression));
        }

        [Fact]
        public void ModeAndTargetTypeShapeTheResult()
        {
            // The same text gives false with the flag set and the numeric remainder 2 without it,
            // so the flag changes how the result is produced.
            Assert.Equal(false, ExpressionEngine.Eval(null, "8 % 3", true));
            Assert.Equal(2, ExpressionEngine.Eval(null, "8 % 3", false));
            // Passing typeof(string) converts the sum 3 to the string "3".
            Assert.Equal("3", ExpressionEngine.Eval(null, "1+2", typeof(string), false));
        }

        [Theory]
        [InlineData("S.ToUpper()", "HELLO(WORLD)")]
        [InlineData("S.Replace(\"(\", \"[\")", "hello[world)")]
        [InlineData("Concat(\"-\", \"it's\", S)", "it's-hello(world)")]
        [InlineData("Coalesce(\"x\", 5, Missing)", "x")]
        [InlineData("S.Substring(Missing, 2)", "")]
        [InlineData("S.Replace(Missing, \"y\")", "")]
        [InlineData("S.Split(\"(\")", "[hello,world)]")]
        [InlineData("Eval(\"Child.Name\")", "kid")]
        [InlineData("Day.IsToday()", "True")]
        [InlineData("Day.IsToday(false)", "True")]
        [InlineData("Math_Pow(2, 3)", "8")]
        [InlineData("Math_Sum(\"12\", 3)", "15")]
        [InlineData("Math_Max(\"12\", 3)", "12")]
        [InlineData("Arr[0].Percent(30, 1)", "33.3")]
        [InlineData("S.Matches(\"world\", Missing)", "True")]
        [InlineData("S.RegexpReplace(\"o\", \"0\", Missing)", "hell0(w0rld)")]
        public void Functions(string expression, string expected)
        {
            Assert.Equal(expected, Eval(expression));
        }

        [Theory]
        [InlineData("Rows.GroupBy(Cat, Count(Name))", "[[x,2],[y,1]]")]
        [InlineData("Rows.GroupBy(Cat, GroupConcat(Name))", "[[x,ab],[y,c]]")]
        [InlineData("Rows.GroupBy(Cat, GroupConcat(Name, \"+\"))", "[[x,a+b],[y,c]]")]
        [InlineData("Rows.GroupBy(Cat, Max(N), Min(N))", "[[x,1,1],[y,5,5]]")]
        [InlineData("Rows.GroupBy(Cat, Sum(H))", "[[x,3],[y,3]]")]
        [InlineData("Rows.OrderBy(Name desc).GroupBy(Cat, Sum(N * 1.5))", "[[y,7.5],[x,1.5]]")]
        [InlineData("Rows.OrderBy(Name desc).GroupBy(Cat, Sum(N * U))", "[[y,20000000000],[x,4000000000]]")]
        [InlineData("Rows.OrderBy(Name desc).GroupBy(Cat, Sum(N.ToString()))", "[[y,5],[x,1]]")]
        [InlineData("Rows.OrderBy(Name desc).GroupBy(Cat, Sum(N{1 = true, 5 = false}))", "[[y,False],[x,True]]")]
        [InlineData("Addresses.GroupBy(Cat, Name, Count(Name))", "[[Main St,5,Oslo,1],[Main St,5,Oslo,1]]")]
        [InlineData("Tags.Join(Tags)", "[[p,p],[p,q],[q,p],[q,q]]")]
        [InlineData("Tags.FullJoin(Tags2, left = right)", "[[p,],[q,q],[,r]]")]
        [InlineData("Rows.OrderBy(Cat, Name desc, N)", "[b,a,c]")]
        public void ListQueries(string expression, string expected)
        {
            Assert.Equal(expected, Eval(expression));
        }

        [Fact]
        public void DecimalLiteralsReadTheSameInEveryCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            // German culture uses a comma as the decimal mark; the test expects "1.5" to still
            // read as one and a half, so 1.5 * 2 = 3.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal("3", Eval("1.5 * 2"));
            }
            finally
            {
                // Restores the thread's culture so later tests parse and print as before.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void WritesThroughPathAndIndexer()
        {
            var ctx = new Ctx();
            // The trailing argument is the value written to the path's target instead of reading
            // it.
            ExpressionEngine.Eval(ctx, "Child.Name", typeof(object), false, "new");
            ExpressionEngine.Eval(ctx, "Bag[\"k\"]", typeof(object), false, 7);
            Assert.Equal("new", ctx.Child.Name);
            Assert.Equal(7, ctx.Bag["k"]);
        }

        [Fact]
        public void PreparedExpressionMonitorsChangesAndDropsItsContext()
        {
            var ctx = new Ctx();
            // MonitorExpression subscribes to change notifications on the members the expression
            // touches; the ObservableCollection reports Count.
            var data = new ExpressionData("L.Count", null, null, false) { MonitorExpression = true };
            var changed = new List<string>();
            data.Changed += (outer, sub, property, expression) => changed.Add(property);
            Assert.Equal(0, ExpressionEngine.Eval<int>(ctx, data));
            ctx.L.Add("x");
            Assert.Contains("Count", changed);
            // L now holds one item, so a result of 0 shows the prepared expression does not keep
            // reading the earlier ctx after being given null.
            Assert.Equal(0, ExpressionEngine.Eval<int>(null, data));
        }

        /// <summary>
        /// Handles only string-to-Version, setting success from Version.TryParse; every other
        /// conversion goes to the default mapper.
        /// </summary>
        class VersionMapper : DefaultTypeMapper
        {
            public override object ToType(object item, Type targetType, out bool success)
            {
                if (targetType == typeof(Version) && item is string s)
                    return (success = Version.TryParse(s, out var v)) ? v : null;
                return base.ToType(item, targetType, out success);
            }
        }

        [Fact]
        public void ConvertsThroughRegisteredMapper()
        {
            // The registry is reached through a static call, so the mapper stays active for every
            // later evaluation until replaced.
            Assert.True(TypeMapperRegistry.RegisterTypeMapper(new VersionMapper()));
            try
            {
                Assert.Equal(new Version(1, 2), ExpressionEngine.Eval<Version>(new Ctx(), "\"1.2\"", false));
            }
            finally
            {
                // Puts a plain DefaultTypeMapper back so other tests do not convert through
                // VersionMapper.
                TypeMapperRegistry.RegisterTypeMapper(new DefaultTypeMapper());
            }
        }

        [Theory]
        [InlineData("Nope(1)", typeof(UnknownFunctionException))]
        [InlineData("(1)(2)", typeof(BadExpressionException))]
        [InlineData("\"open", typeof(UnterminatedStringLiteralException))]
        public void BadExpressionsThrow(string expression, Type exception)
        {
            Assert.Throws(exception, () => ExpressionEngine.Eval(new Ctx(), expression, false));
        }
    }
}

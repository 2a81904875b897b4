// Stands in for SQLite.Net-PCL's SQLiteConnection, TableMapping and SQLiteCommand: it hands on to sqlite-net-pcl's
// SQLiteConnection, so the tables are real SQLite tables in the file given. Members that sqlite-net has in the same form
// come from it unchanged; the others bridge to its non-generic mapping API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SQLite.Net.Interop;

namespace SQLite.Net
{
    public interface IContractResolver
    {
    }

    public interface IBlobSerializer
    {
    }

    public interface ITraceListener
    {
        void Receive(string message);
    }

    public class TableMapping
    {
        internal readonly global::SQLite.TableMapping Inner;

        internal TableMapping(global::SQLite.TableMapping inner)
        {
            Inner = inner;
        }

        public string TableName => Inner.TableName;

        public global::SQLite.TableMapping.Column PK => Inner.PK;
    }

    public class SQLiteCommand : global::SQLite.SQLiteCommand
    {
        public SQLiteCommand(global::SQLite.SQLiteConnection conn) : base(conn)
        {
        }
    }

    public class SQLiteConnection : global::SQLite.SQLiteConnection
    {
        private ITraceListener traceListener;

        public SQLiteConnection(ISQLitePlatform platform, string databasePath, Interop.SQLiteOpenFlags openFlags)
            : base(databasePath, (global::SQLite.SQLiteOpenFlags)openFlags, true)
        {
            Platform = platform;
        }

        public ISQLitePlatform Platform { get; }

        // no resolver, blob serializer or extra column types are set: sqlite-net creates rows with their parameterless
        // constructors and stores only the column types it knows
        public IContractResolver Resolver => null;

        public IBlobSerializer Serializer => null;

        /// <summary>
        /// Each read gives a new, empty, read-only dictionary, so adding a type mapping throws
        /// NotSupportedException and nothing added is kept; SQLite.Net-PCL keeps one dictionary of
        /// extra mappings for the connection's whole life.
        /// </summary>
        public IDictionary<Type, string> ExtraTypeMappings => new System.Collections.ObjectModel.ReadOnlyDictionary<Type, string>(new Dictionary<Type, string>());

        /// <summary>
        /// Each read wraps sqlite-net's handle in a new DbHandle, so two reads on an open
        /// connection are never the same object, unlike SQLite.Net-PCL, whose Handle is set once
        /// when the connection opens.
        /// </summary>
        public new IDbHandle Handle => base.Handle == null ? null : new DbHandle { Db = base.Handle };

        public new IEnumerable<TableMapping> TableMappings => base.TableMappings.Select(m => new TableMapping(Mark(m)));

        public ITraceListener TraceListener
        {
            get { return traceListener; }
            set
            {
                traceListener = value;
                Tracer = value == null ? null : (Action<string>)value.Receive;
                Trace = value != null;
            }
        }

        public new SQLiteCommand CreateCommand(string cmdText, params object[] args)
        {
            return (SQLiteCommand)base.CreateCommand(cmdText, args);
        }

        protected override global::SQLite.SQLiteCommand NewCommand()
        {
            return new SQLiteCommand(this);
        }

        // copies the database beside itself and returns the copy's path
        public string CreateDatabaseBackup(ISQLitePlatform platform)
        {
            var path = DatabasePath + "." + DateTime.Now.ToString("yyyyMMddHHmmss") + ".bak";
            // The platform argument is ignored and the copy is made by sqlite-net's Backup, where
            // SQLite.Net-PCL makes the copy through the given platform's SQLite API.
            Backup(path);
            return path;
        }

        public void EnableLoadExtension(int onoff)
        {
            base.EnableLoadExtension(onoff != 0);
        }

        public int CreateTable<T>(Interop.CreateFlags createFlags = Interop.CreateFlags.None)
        {
            return CreateTable(typeof(T), createFlags);
        }

        // 1 when the table was added to the schema, 0 when it was there already
        public int CreateTable(Type ty, Interop.CreateFlags createFlags = Interop.CreateFlags.None)
        {
            Mark(base.GetMapping(ty, (global::SQLite.CreateFlags)createFlags));
            return base.CreateTable(ty, (global::SQLite.CreateFlags)createFlags) == global::SQLite.CreateTableResult.Created ? 1 : 0;
        }

        public TableMapping GetMapping<T>()
        {
            return GetMapping(typeof(T));
        }

        public TableMapping GetMapping(Type type, Interop.CreateFlags createFlags = Interop.CreateFlags.None)
        {
            return new TableMapping(Mark(base.GetMapping(type, (global::SQLite.CreateFlags)createFlags)));
        }

        public new TableQuery<T> Table<T>() where T : class
        {
            Map(typeof(T));
            return new TableQuery<T>(new global::SQLite.TableQuery<T>(this));
        }

        public new List<T> Query<T>(string query, params object[] args) where T : class
        {
            return base.Query(Map(typeof(T)), query, args).Cast<T>().ToList();
        }

        public List<object> Query(TableMapping map, string query, params object[] args)
        {
            return base.Query(map.Inner, query, args);
        }

        public new IEnumerable<T> DeferredQuery<T>(string query, params object[] args) where T : class
        {
            return base.DeferredQuery(Map(typeof(T)), query, args).Cast<T>();
        }

        public IEnumerable<object> DeferredQuery(TableMapping map, string query, params object[] args)
        {
            return base.DeferredQuery(map.Inner, query, args);
        }

        public new T Find<T>(object pk) where T : class
        {
            return (T)base.Find(pk, Map(typeof(T)));
        }

        public object Find(object pk, TableMapping map)
        {
            return base.Find(pk, map.Inner);
        }

        public new T Find<T>(Expression<Func<T, bool>> predicate) where T : class
        {
            return Table<T>().Where(predicate).FirstOrDefault();
        }

        public new T FindWithQuery<T>(string query, params object[] args) where T : class
        {
            return (T)base.FindWithQuery(Map(typeof(T)), query, args);
        }

        public new T Get<T>(object pk) where T : class
        {
            return (T)base.Get(pk, Map(typeof(T)));
        }

        public new T Get<T>(Expression<Func<T, bool>> predicate) where T : class
        {
            return Table<T>().Where(predicate).First();
        }

        public new int Update(object obj)
        {
            Map(global::SQLite.Orm.GetType(obj));
            return base.Update(obj);
        }

        public new int Update(object obj, Type objType)
        {
            Map(objType);
            return base.Update(obj, objType);
        }

        public new int UpdateAll(IEnumerable objects, bool runInTransaction = true)
        {
            var c = 0;
            Action update = () =>
            {
                foreach (var r in objects)
                {
                    c += Update(r);
                }
            };
            if (runInTransaction)
            {
                RunInTransaction(update);
            }
            else
            {
                update();
            }
            return c;
        }

        public int InsertOrReplaceAll(IEnumerable objects)
        {
            var c = 0;
            RunInTransaction(() =>
            {
                foreach (var r in objects)
                {
                    c += InsertOrReplace(r);
                }
            });
            return c;
        }

        public int InsertOrReplaceAll(IEnumerable objects, Type objType)
        {
            var c = 0;
            RunInTransaction(() =>
            {
                foreach (var r in objects)
                {
                    c += InsertOrReplace(r, objType);
                }
            });
            return c;
        }

        public new int Delete(object objectToDelete)
        {
            Map(global::SQLite.Orm.GetType(objectToDelete));
            return base.Delete(objectToDelete);
        }

        public new int Delete<T>(object primaryKey)
        {
            return base.Delete(primaryKey, Map(typeof(T)));
        }

        private global::SQLite.TableMapping Map(Type type)
        {
            return Mark(base.GetMapping(type));
        }

        // sqlite-net knows a primary key only by its own attribute, so the [SQLite.Net.Attributes.PrimaryKey] column
        // of a mapping it made is marked here, the way sqlite-net marks its own
        private static global::SQLite.TableMapping Mark(global::SQLite.TableMapping map)
        {
            if (map.PK != null)
            {
                return map;
            }
            var pk = map.Columns.FirstOrDefault(c => c.PropertyInfo != null && c.PropertyInfo.IsDefined(typeof(Attributes.PrimaryKeyAttribute), true));
            if (pk != null)
            {
                Set(pk, "IsPK", true);
                Set(pk, "IsNullable", false);
                Set(map, "PK", pk);
                Set(map, "GetByPrimaryKeySql", string.Format("select * from \"{0}\" where \"{1}\" = ?", map.TableName, pk.Name));
            }
            return map;
        }

        private static void Set(object target, string property, object value)
        {
            target.GetType().GetProperty(property).SetValue(target, value);
        }

        private class DbHandle : IDbHandle
        {
            public SQLitePCL.sqlite3 Db;
        }
    }
}

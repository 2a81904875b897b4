/*
 * Wraps an SQLite.Net connection so that row-changing and savepoint calls go through one lock per
 * wrapper, while queries, schema calls and properties are forwarded straight through.
 * LocalDatabase builds on the wrapper. Its constructor resolves a connection from the ISQLite
 * service in the XLabs resolver and reads or creates the version row in the QuariroDBInfo table.
 * It then runs the subclass's OnCreate or OnUpgrade hook and writes the new version back.
 * DatabaseInfo is the row type for that table, and AppDatabaseHolder keeps a static AppDatabase
 * field beside its own lock object.
 */
using XLabs.Ioc;
using SQLite.Net;


using System.Linq;

namespace BraraTor.Data {
	/// <summary>
	/// Each member forwards to the wrapped connection. These members take the mutex: Delete,
	/// DeleteAll, DeleteInSingleTransaction, DropTable, Insert, InsertAll, InsertOrReplace,
	/// InsertOrReplaceAll, Update, UpdateAll, Release, Rollback, RollbackTo, SaveTransactionPoint
	/// and RunInTransaction. The properties, queries, Execute, CreateTable, CreateIndex,
	/// BeginTransaction, Commit, Close and Dispose run without it.
	/// </summary>
	public class SQLiteConnectionWrapper  : System.IDisposable {
		private SQLiteConnection connection;
		/// <summary>
		/// The lock object belongs to this wrapper instance, so two wrappers built around the same
		/// SQLiteConnection would not exclude each other.
		/// </summary>
		private object mutex = new object();
		public SQLiteConnectionWrapper(SQLiteConnection connection) {
			this.connection = connection;
		}

		public System.TimeSpan BusyTimeout {
			get {
				return connection.BusyTimeout;
			}
			set {
				connection.BusyTimeout = value;
			}
		}

		public string DatabasePath {
			get {
				return connection.DatabasePath;
			}
		}

		public System.Collections.Generic.IDictionary<System.Type, string> ExtraTypeMappings {
			get {
				return connection.ExtraTypeMappings;
			}
		}

		public SQLite.Net.Interop.IDbHandle Handle {
			get {
				return connection.Handle;
			}
		}

		public bool IsInTransaction {
			get {
				return connection.IsInTransaction;
			}
		}

		public SQLite.Net.Interop.ISQLitePlatform Platform {
			get {
				return connection.Platform;
			}
		}

		public SQLite.Net.IContractResolver Resolver {
			get {
				return connection.Resolver;
			}
		}

		public SQLite.Net.IBlobSerializer Serializer {
			get {
				return connection.Serializer;
			}
		}

		public bool StoreDateTimeAsTicks {
			get {
				return connection.StoreDateTimeAsTicks;
			}
		}

		public System.Collections.Generic.IEnumerable<SQLite.Net.TableMapping> TableMappings {
			get {
				return connection.TableMappings;
			}
		}

		public bool TimeExecution {
			get {
				return connection.TimeExecution;
			}
			set {
				connection.TimeExecution = value;
			}
		}

		public SQLite.Net.ITraceListener TraceListener {
			get {
				return connection.TraceListener;
			}
			set {
				connection.TraceListener = value;
			}
		}

		public void BeginTransaction() {
			connection.BeginTransaction();
		}

		public void Close() {
			connection.Close();
		}

		public void Commit() {
			connection.Commit();
		}

		public SQLite.Net.SQLiteCommand CreateCommand(string cmdText, params object[] args) {
			return connection.CreateCommand(cmdText, args);
		}

		public string CreateDatabaseBackup(SQLite.Net.Interop.ISQLitePlatform platform) {
			return connection.CreateDatabaseBackup(platform);
		}

		public void CreateIndex<T>(System.Linq.Expressions.Expression<System.Func<T, object>> property, bool unique=false) {
			connection.CreateIndex<T>(property, unique);
		}

		public int CreateIndex(string tableName, string columnName, bool unique=false) {
			return connection.CreateIndex(tableName, columnName, unique);
		}

		public int CreateIndex(string tableName, string[] columnNames, bool unique=false) {
			return connection.CreateIndex(tableName, columnNames, unique);
		}

		public int CreateIndex(string indexName, string tableName, string columnName, bool unique=false) {
			return connection.CreateIndex(indexName, tableName, columnName, unique);
		}

		public int CreateIndex(string indexName, string tableName, string[] columnNames, bool unique=false) {
			return connection.CreateIndex(indexName, tableName, columnNames, unique);
		}

		public int CreateTable<T>(SQLite.Net.Interop.CreateFlags createFlags=SQLite.Net.Interop.CreateFlags.None) {
			return connection.CreateTable<T>(createFlags);
		}

		public int CreateTable(System.Type ty, SQLite.Net.Interop.CreateFlags createFlags=SQLite.Net.Interop.CreateFlags.None) {
			return connection.CreateTable(ty, createFlags);
		}

		public System.Collections.Generic.IEnumerable<T> DeferredQuery<T>(string query, params object[] args) where T : class {
			return connection.DeferredQuery<T>(query, args);
		}

		public System.Collections.Generic.IEnumerable<object> DeferredQuery(SQLite.Net.TableMapping map, string query, params object[] args) {
			return connection.DeferredQuery(map, query, args);
		}

		public int Delete<T>(object primaryKey) {
			lock (this.mutex) {
				return connection.Delete<T>(primaryKey);
			}
		}

		public int Delete(object objectToDelete) {
			lock (this.mutex) {
				return connection.Delete(objectToDelete);
			}
		}

		/// <summary>
		/// Holds the mutex for the whole loop, so no other locked write can interleave. The result
		/// is the sum of per-object delete counts: three objects that each match one row give 3. An
		/// empty sequence begins and commits an empty transaction and returns 0.
		/// </summary>
		public int DeleteInSingleTransaction(System.Collections.IEnumerable objects) {
			lock (this.mutex) {
				int result = 0;
				connection.BeginTransaction();
				try {
					foreach (var obj in objects) {
						result += connection.Delete(obj);
					}
					connection.Commit();
				} catch {
					connection.Rollback();
					// A bare throw rethrows the original exception with its stack trace after the
					// rollback.
					throw;
				}
				return result;
			}
		}

		public int DeleteAll<T>() {
			lock (this.mutex) {
				return connection.DeleteAll<T>();
			}
		}

		/// <summary>
		/// Disposes the underlying connection without taking the mutex, so a locked write running
		/// on another thread is not waited for.
		/// </summary>
		public void Dispose() {
			connection.Dispose();
		}

		public int DropTable<T>() {
			lock (this.mutex) {
				return connection.DropTable<T>();
			}
		}

		public void EnableLoadExtension(int onoff) {
			connection.EnableLoadExtension(onoff);
		}

		public int Execute(string query, params object[] args) {
			return connection.Execute(query, args);
		}

		public T ExecuteScalar<T>(string query, params object[] args) {
			return connection.ExecuteScalar<T>(query, args);
		}

		public T Find<T>(System.Linq.Expressions.Expression<System.Func<T, bool>> predicate) where T : class {
			return connection.Find<T>(predicate);
		}

		public T Find<T>(object pk) where T : class {
			return connection.Find<T>(pk);
		}

		public object Find(object pk, SQLite.Net.TableMapping map) {
			return connection.Find(pk, map);
		}

		public T FindWithQuery<T>(string query, params object[] args) where T : class {
			return connection.FindWithQuery<T>(query, args);
		}

		public T Get<T>(System.Linq.Expressions.Expression<System.Func<T, bool>> predicate) where T : class {
			return connection.Get<T>(predicate);
		}

		public T Get<T>(object pk) where T : class {
			return connection.Get<T>(pk);
		}

		public SQLite.Net.TableMapping GetMapping<T>() {
			return connection.GetMapping<T>();
		}

		public SQLite.Net.TableMapping GetMapping(System.Type type, SQLite.Net.Interop.CreateFlags createFlags=SQLite.Net.Interop.CreateFlags.None) {
			return connection.GetMapping(type, createFlags);
		}

		public System.Collections.Generic.List<SQLite.Net.SQLiteConnection.ColumnInfo> GetTableInfo(string tableName) {
			return connection.GetTableInfo(tableName);
		}

		public int Insert(object obj) {
			lock (this.mutex) {
				return connection.Insert(obj);
			}
		}

		public int Insert(object obj, string extra) {
			lock (this.mutex) {
				return connection.Insert(obj, extra);
			}
		}

		public int Insert(object obj, System.Type objType) {
			lock (this.mutex) {
				return connection.Insert(obj, objType);
			}
		}

		public int Insert(object obj, string extra, System.Type objType) {
			lock (this.mutex) {
				return connection.Insert(obj, extra, objType);
			}
		}

		/// <summary>
		/// With runInTransaction left at true, the library inserts the whole batch in one
		/// transaction, and the mutex is held for the entire batch.
		/// </summary>
		public int InsertAll(System.Collections.IEnumerable objects, bool runInTransaction=true) {
			lock (this.mutex) {
				return connection.InsertAll(objects, runInTransaction);
			}
		}

		public int InsertAll(System.Collections.IEnumerable objects, string extra, bool runInTransaction=true) {
			lock (this.mutex) {
				return connection.InsertAll(objects, extra, runInTransaction);
			}
		}

		public int InsertAll(System.Collections.IEnumerable objects, System.Type objType, bool runInTransaction=true) {
			lock (this.mutex) {
				return connection.InsertAll(objects, objType, runInTransaction);
			}
		}

		public int InsertOrReplace(object obj) {
			lock (this.mutex) {
				return connection.InsertOrReplace(obj);
			}
		}

		public int InsertOrReplace(object obj, System.Type objType) {
			lock (this.mutex) {
				return connection.InsertOrReplace(obj, objType);
			}
		}

		public int InsertOrReplaceAll(System.Collections.IEnumerable objects) {
			lock (this.mutex) {
				return connection.InsertOrReplaceAll(objects);
			}
		}

		public int InsertOrReplaceAll(System.Collections.IEnumerable objects, System.Type objType) {
			lock (this.mutex) {
				return connection.InsertOrReplaceAll(objects, objType);
			}
		}

		public System.Collections.Generic.List<T> Query<T>(string query, params object[] args) where T : class {
			return connection.Query<T>(query, args);
		}

		public System.Collections.Generic.List<object> Query(SQLite.Net.TableMapping map, string query, params object[] args) {
			return connection.Query(map, query, args);
		}

		public void Release(string savepoint) {
			lock (this.mutex) {
				connection.Release(savepoint);
			}
		}

		public void Rollback() {
			lock (this.mutex) {
				connection.Rollback();
			}
		}

		public void RollbackTo(string savepoint) {
			lock (this.mutex) {
				connection.RollbackTo(savepoint);
			}
		}

		/// <summary>
		/// The mutex is held while the action runs. C# lock is reentrant on the same thread, so the
		/// action may call locked wrapper methods such as Insert without deadlocking. Other
		/// threads' locked writes wait until the action finishes.
		/// </summary>
		public void RunInTransaction(System.Action action) {
			lock (this.mutex) {
				connection.RunInTransaction(action);
			}
		}

		public string SaveTransactionPoint() {
			lock (this.mutex) {
				return connection.SaveTransactionPoint();
			}
		}

		public SQLite.Net.TableQuery<T> Table<T>() where T : class {
			return connection.Table<T>();
		}

		public int Update(object obj) {
			lock (this.mutex) {
				return connection.Update(obj);
			}
		}

		public int Update(object obj, System.Type objType) {
			lock (this.mutex) {
				return connection.Update(obj, objType);
			}
		}

		public int UpdateAll(System.Collections.IEnumerable objects, bool runInTransaction=true) {
			lock (this.mutex) {
				return connection.UpdateAll(objects, runInTransaction);
			}
		}
	}



	/// <summary>
	/// Opens the database file and keeps its schema version in a single DatabaseInfo row.
	/// Subclasses supply OnCreate for a fresh database and OnUpgrade for a version rise; both run
	/// inside the constructor.
	/// </summary>
	public abstract class LocalDatabase {
		/// <summary>
		/// Target schema version passed by the subclass. After construction it is written into the
		/// stored row.
		/// </summary>
		private int version;
		private string dbFileName;
		/// <summary>
		/// In-memory copy of the single version row, loaded or created in the constructor and saved
		/// back at its end.
		/// </summary>
		private DatabaseInfo dbInfo;
		private SQLiteConnectionWrapper connection;

		/// <summary>
		/// Passing true lets Activator use a non-public parameterless constructor. A subclass can
		/// therefore keep its constructor private and expose only a static accessor. The type must
		/// still have such a parameterless constructor, which forwards a file name and version to
		/// the base constructor.
		/// </summary>
		protected static T GetInstanceInternal<T>() where T : LocalDatabase {
			return (T)System.Activator.CreateInstance(typeof(T), true);
		}

		protected abstract void OnCreate(SQLiteConnectionWrapper connection);

		protected abstract void OnUpgrade(SQLiteConnectionWrapper connection, int fromVersion, int toVersion);

		protected SQLiteConnectionWrapper Connection {
			get {
				return connection;
			}
		}

		/// <summary>
		/// Returns a fresh copy, so callers that modify the result do not change the cached row
		/// that the constructor saved.
		/// </summary>
		protected DatabaseInfo DBInfo {
			get {
				return new DatabaseInfo {
					ID = dbInfo.ID,
					Version = dbInfo.Version,
					CreatedOn = dbInfo.CreatedOn,
					ModifiedOn = dbInfo.ModifiedOn
				};
			}
		}

		/// <summary>
		/// Everything, including the subclass hooks, runs during construction. The base constructor
		/// body runs before the derived constructor body, so OnCreate and OnUpgrade cannot rely on
		/// state set in the subclass constructor body.
		/// </summary>
		public LocalDatabase(string dbFileName, int version) {

			this.version = version;
			this.dbFileName = dbFileName;

			// An ISQLite implementation must be registered with the XLabs resolver before any
			// LocalDatabase is constructed.
			this.connection = new SQLiteConnectionWrapper(Resolver.Resolve<ISQLite>().GetConnection(dbFileName));
			// An empty column list means the info table does not exist yet. In that case the table
			// is created and dbInfo stays null.
			if (this.connection.GetTableInfo("QuariroDBInfo").Count == 0) {
				this.connection.CreateTable<DatabaseInfo>();
			} else {
				// If the table exists but holds no row, dbInfo also stays null and falls through
				// to the default below.
				var list = this.connection.Table<DatabaseInfo>();
				if (list.Count() > 0) {
					this.dbInfo = list.First();
				}
			}
			// Version 0 in this default row marks the database as never created. ID 1 becomes the
			// primary key of the single row.
			if (this.dbInfo == null) {
				this.dbInfo = new DatabaseInfo {
					ID = 1,
					CreatedOn = default(System.DateTime),
					Version = 0
				};
			}

			// Stored 0 runs OnCreate. Stored 2 with version 3 runs OnUpgrade(connection, 2, 3).
			// Stored 3 with version 3 runs neither hook. Stored 3 with version 2 runs neither hook
			// either, and the stored version becomes 2 below.
			if (this.dbInfo.Version == 0) {
				OnCreate(this.connection);
			} else if (version > this.dbInfo.Version) {
				OnUpgrade(this.connection, this.dbInfo.Version, version);
			}

			// Both CreatedOn (set in the default row) and ModifiedOn are stored as DateTime's
			// default value rather than a clock reading.
			this.dbInfo.ModifiedOn = default(System.DateTime);
			this.dbInfo.Version = version;
			// InsertOrReplace keys on ID, so the existing row is overwritten and the table keeps a
			// single row per ID.
			this.connection.InsertOrReplace(this.dbInfo);
		}
	}

	/// <summary>
	/// This table name must match the string that the LocalDatabase constructor checks with
	/// GetTableInfo. Renaming only one of them makes every start look like a fresh database.
	/// </summary>
	[SQLite.Net.Attributes.Table("QuariroDBInfo")]
	public class DatabaseInfo {
		[SQLite.Net.Attributes.PrimaryKey]
		public int ID { get; set; }
		public int Version { get; set; }
		public System.DateTime CreatedOn { get; set; }
		public System.DateTime ModifiedOn { get; set; }
	}

	/// <summary>
	/// Holds a shared static instance slot and a lock object, both internal to the assembly.
	/// </summary>
	static class AppDatabaseHolder {
		internal static AppDatabase instance;
		internal static object mutex = new object();
	}
}

/*
 * Contract that supplies a SQLite.Net connection for a named database file.
 */
using SQLite.Net;

namespace BraraTor.Data
{
	public interface ISQLite
	{
		SQLiteConnection GetConnection(string dbFileName);
	}
}

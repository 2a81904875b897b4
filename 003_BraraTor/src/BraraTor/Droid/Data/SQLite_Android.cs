/*
 * Opens SQLite connections for the data layer on Android. The database file sits in the app's
 * personal folder and is created when missing. Connections open read-write with FullMutex so one
 * connection can be shared across threads, and each call returns a new connection that the caller
 * must close.
 */
using System.IO;
using BraraTor.Data;
using SQLite.Net;
using SQLite.Net.Interop;
using SQLite.Net.Platform.XamarinAndroid;

namespace BraraTor.Droid.Data
{
    internal class SQLite_Android: ISQLite
    {

        #region "Constructors"
        public SQLite_Android()
        {
            
        }
        #endregion


        #region "ISQLite"

        public SQLiteConnection GetConnection(string dbFileName)
        {
            var path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), dbFileName);
            var platform = new SQLitePlatformAndroidN();
            return new SQLiteConnection(platform, path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex);
        }
        #endregion
    }
}

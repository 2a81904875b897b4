// Stands in for SQLite.Net-PCL's SQLite.Net.Interop: the flags and the platform and handle types that the callers name.
namespace SQLite.Net.Interop
{
    public interface ISQLitePlatform
    {
    }

    public interface IDbHandle
    {
    }

    // the values are sqlite-net's, so a flag is handed on by a cast
    [System.Flags]
    public enum CreateFlags
    {
        None = 0
    }

    [System.Flags]
    public enum SQLiteOpenFlags
    {
        ReadWrite = 2,
        Create = 4,
        FullMutex = 0x10000
    }
}

// Stands in for SQLite.Net-PCL's Android platform: sqlite-net-pcl loads the native SQLite itself, so the platform only names it.
using SQLite.Net.Interop;

namespace SQLite.Net.Platform.XamarinAndroid
{
    public class SQLitePlatformAndroidN : ISQLitePlatform
    {
    }
}

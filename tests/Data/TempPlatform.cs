/*
 * Implements the app's database and file services over one temp folder made once per process. The
 * static constructor registers a single instance for both interfaces in an XLabs container. Init
 * installs that resolver globally, so each test that needs these services calls it first. Paths
 * map under Folder, public files under a "public" subfolder. Missing files give null, false or -1
 * instead of throwing.
 */
using System.IO;
using System.Threading.Tasks;
using BraraTor.Data;
using SQLite.Net;
using SQLite.Net.Interop;
using SQLite.Net.Platform.XamarinAndroid;
using XLabs.Ioc;

namespace BraraTor.Tests.Data
{
    /// <summary>
    /// The platform's database and files (as 003's SQLite_Android and FileSystem_Android do them),
    /// in one temp folder for the test run.
    /// </summary>
    public class TempPlatform : ISQLite, IFileSystem
    {
        /// <summary>
        /// A random name makes the folder unique to this process, so separate runs never share
        /// database files.
        /// </summary>
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "BraraTor.Tests." + Path.GetRandomFileName());

        private static readonly IResolver resolver;

        static TempPlatform()
        {
            // Created first, so connections and file writes find the folder.
            Directory.CreateDirectory(Folder);
            var container = new SimpleContainer();
            var platform = new TempPlatform();
            container.Register<ISQLite>(platform);
            container.Register<IFileSystem>(platform);
            resolver = container.GetResolver();
        }

        /// <summary>
        /// Other tests set resolvers of their own, so each test sets this one again.
        /// </summary>
        public static void Init()
        {
            Resolver.SetResolver(resolver);
        }

        public SQLiteConnection GetConnection(string dbFileName)
        {
            // Create makes the database file on first open. FullMutex serializes use of one
            // connection across threads.
            return new SQLiteConnection(new SQLitePlatformAndroidN(), Path.Combine(Folder, dbFileName), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex);
        }

        public string GetFilePath(string fileName, bool isPublic = false, bool absolute = false)
        {
            // When not public, the empty segment leaves the path directly under Folder.
            // Backslashes become slashes so Windows-style names give subfolders, e.g. "a\b.db",
            // public, maps to Folder/public/a/b.db.
            return Path.Combine(Folder, isPublic ? "public" : "", fileName.Replace("\\", "/"));
        }

        public async Task<bool> Save(string filename, Stream stream, bool isPublic = false)
        {
            // OpenWrite creates missing folders and truncates any existing file, so Save replaces
            // the file. It returns true once the copy finishes.
            using (var file = OpenWrite(filename, isPublic))
            {
                await stream.CopyToAsync(file);
            }
            return true;
        }

        public Stream Load(string filename, bool isPublic = false)
        {
            return OpenRead(filename, isPublic);
        }

        public bool FileExists(string filename, bool isPublic)
        {
            return File.Exists(GetFilePath(filename, isPublic));
        }

        public bool DeleteFile(string filename, bool isPublic = false)
        {
            var path = GetFilePath(filename, isPublic);
            if (!File.Exists(path))
                return false;
            File.Delete(path);
            return true;
        }

        public long GetFileSize(string fileName, bool isPublic = false)
        {
            var path = GetFilePath(fileName, isPublic);
            return File.Exists(path) ? new FileInfo(path).Length : -1;
        }

        public Stream OpenRead(string filename, bool isPublic = false)
        {
            var path = GetFilePath(filename, isPublic);
            return File.Exists(path) ? File.OpenRead(path) : null;
        }

        public Stream OpenWrite(string filename, bool isPublic = false)
        {
            var path = GetFilePath(filename, isPublic);
            // A file name may contain subfolders, so the file's folder is created before opening
            // it.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return File.Open(path, FileMode.Create);
        }
    }
}

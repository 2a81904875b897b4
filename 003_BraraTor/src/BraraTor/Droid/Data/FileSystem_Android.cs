/*
 * Implements file storage on Android over System.IO, resolving each name through GetFilePath.
 * Names go either under the app's personal folder or, when isPublic is set, under a folder named
 * after the app on external storage. Backslashes in names become forward slashes before a path is
 * built. SaveText and Save write on a background task and report through a TaskCompletionSource,
 * so I/O errors surface when the returned task is awaited; the other methods run on the caller's
 * thread. Missing files give sentinel results: empty text, a null stream, -1 for size, false for
 * delete.
 */
using BraraTor.Config;
using BraraTor.Data;
using System;
using System.IO;
using System.Threading.Tasks;

namespace BraraTor.Droid.Data
{
    internal class FileSystem_Android : IFileSystem
    {

        #region "Save Text"

        /// <summary>
        /// Completes with true once the whole text is written. File.WriteAllText replaces an
        /// existing file, and the folder must already exist because, unlike Save, nothing creates
        /// it here.
        /// </summary>
        public Task<bool> SaveText(string filename, string text)
        {
            var tcs = new TaskCompletionSource<bool>();
            Task.Factory.StartNew(() =>
            {
                try
                {
                    File.WriteAllText(GetFilePath(filename), text);
                    tcs.SetResult(true);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });
            return (tcs.Task);
        }

        /// <summary>
        /// Reads synchronously; a missing file yields an empty string, so callers cannot tell a
        /// missing file from an empty one.
        /// </summary>
        public string LoadText(string filename)
        {
            var filepath = GetFilePath(filename);
            if (File.Exists(filepath







            ))
            {
                return File.ReadAllText(filepath);
            }
            else
            {
                return "";
            }
        }

        #endregion

        #region "Save File"

        /// <summary>
        /// Copies the caller's stream, from its current position, to the resolved path and creates
        /// missing parent folders first. FileMode.Create truncates an existing file, and the input
        /// stream is left open for the caller to dispose.
        /// </summary>
        public Task<bool> Save(string filename, Stream stream, bool isPublic = false)
        {
            var tcs = new TaskCompletionSource<bool>();
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (filename.Contains("\\"))
                    {
                        filename = filename.Replace("\\", "/");
                    }

                    var filepath = GetFilePath(filename,isPublic);
                    var directory = Path.GetDirectoryName(filepath);

                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }

                    using (FileStream input = File.Open(filepath, FileMode.Create))
                    {
                        int read = -1;
                        // Transfer bytes from the input file to the output file
                        byte[] buf = new byte[1024];
                        // Read returns 0 only at the end of the stream. A short read, e.g. 300 of
                        // 1024 bytes, writes just those 300 bytes.
                        while ((read = stream.Read(buf, 0, 1024)) > 0)
                        {
                            input.Write(buf, 0, read);
                        }
                    }

                    tcs.SetResult(true);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });
            return (tcs.Task);
        }

        public Stream Load(string filename, bool isPublic = false)
        {
            return OpenRead(filename, isPublic); ;
        }

        /// <summary>
        /// Diagnostic helper that writes the folder's enum name and its resolved path to the
        /// console.
        /// </summary>
        public static void PrintFolderPath(Environment.SpecialFolder folder)
        {
            Console.WriteLine("{0}={1}", folder, Environment.GetFolderPath(folder));
        }

        /// <summary>
        /// Example: "img\a.png" with isPublic false becomes "&lt;Personal&gt;/img/a.png"; with
        /// isPublic true it becomes "&lt;external storage root&gt;/&lt;app name&gt;/img/a.png".
        /// Path.Combine returns the name unchanged when it is already rooted.
        /// </summary>
        public string GetFilePath(string fileName, bool isPublic = false, bool absolute = false)
        {
            fileName = fileName.Replace("\\", "/");

            if (isPublic)
            {
                string pictures = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
                return Path.Combine(pictures, AppShellConfig.Settings.Name, fileName);
            }
            else
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), fileName);
            }
        }

        bool IFileSystem.FileExists(string filename, bool isPublic)
        {
            return File.Exists(GetFilePath(filename, isPublic,true));
        }

        public bool DeleteFile(string filename, bool isPublic = false)
        {
            var path = GetFilePath(filename, isPublic, true);
            if (File.Exists(path))
            {
                File.Delete(path);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the length in bytes, or -1 when the file is missing or an exception is thrown
        /// while resolving or reading it.
        /// </summary>
        public long GetFileSize(string fileName, bool isPublic = false)
        {
            long fileSize = -1;
            try
            {
                string path = GetFilePath(fileName, isPublic, true);
                if (File.Exists(path))
                {
                    FileInfo fileInfo = new FileInfo(path);
                    fileSize = fileInfo.Length;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in getting file size on Android. Exception: " + ex);
            }
            return fileSize;
        }

        /// <summary>
        /// The caller owns the returned stream and must dispose it.
        /// </summary>
        public System.IO.Stream OpenRead(string filename, bool isPublic = false)
        {
            var path = GetFilePath(filename, isPublic, true);
            if (File.Exists(path))
            {
                return File.OpenRead(path);
            }
            return null;
        }
        /// <summary>
        /// Creates or truncates the file. It throws if the file's folder does not exist, and the
        /// caller disposes the stream.
        /// </summary>
        public System.IO.Stream OpenWrite(string filename, bool isPublic = false)
        {
            return File.Open(GetFilePath(filename, isPublic, true), FileMode.Create);
        }

        /// <summary>
        /// Deletes only the top-level files, passing each full path, which Path.Combine keeps as
        /// is, then removes the folder. Directory.Delete without recursion throws if subfolders
        /// remain; that and any other error is caught and returned as false.
        /// </summary>
        public async Task<bool> DeleteFolder(string folderName, bool isPublic = false)
        {
            try
            {
                var path = GetFilePath(folderName, isPublic);
                var files = Directory.GetFiles(path);
                foreach(var file in files)
                {
                    DeleteFile(file);
                }
                Directory.Delete(path);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in getting file size on Android. Exception: " + ex);
            }
            return false;
        }
        #endregion
    }
}

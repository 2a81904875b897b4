/*
 * Stores objects as JSON files through a file system that is resolved from the IoC container on
 * every call. LoadObject and SaveObject each run on a thread-pool task and take one static lock
 * that every instance shares, so their reads and writes never overlap across subclasses.
 * RecordExists decides whether loading reads anything, and DeleteRecord hands the request straight
 * to the file system.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Threading.Tasks;
using XLabs.Ioc;

namespace BraraTor.Data
{
    public abstract class FileDatabase
    {
        /// <summary>
        /// Writes full assembly-qualified type names into the JSON, so loading can rebuild the
        /// concrete type that was saved even when T is a base class or an interface.
        /// </summary>
        Newtonsoft.Json.JsonSerializer serializer = Newtonsoft.Json.JsonSerializer.Create(new Newtonsoft.Json.JsonSerializerSettings
        {
            TypeNameHandling = Newtonsoft.Json.TypeNameHandling.All,
            TypeNameAssemblyFormatHandling = Newtonsoft.Json.TypeNameAssemblyFormatHandling.Full
        });

        /// <summary>
        /// Static, so one lock covers every subclass and instance.
        /// </summary>
        static object mutex = new object();

        public virtual async Task<T> LoadObject<T>(string fileName)
        {
            return await Task.Run<T>(() =>
            {
                // Stays default(T), for example null for a class, when the file is missing or no
                // stream opens.
                T result = default(T);
                lock (mutex)
                {
                    var fileSystem = Resolver.Resolve<IFileSystem>();
                    // Checked inside the lock, so no save can run between this check and the read.
                    if (RecordExists(fileName))
                    {
                        using (var stream = fileSystem.OpenRead(fileName, false))
                        {
                            if (stream != null)
                            {
                                result = this.serializer.Deserialize<T>(new JsonTextReader(new StreamReader(stream)));
                            }
                        }
                    }
                }
                return result;
            });
        }

        public virtual async Task SaveObject<T>(T obj, string fileName)
        {
            await Task.Run(() =>
            {
                lock (mutex)
                {
                    using (var fileStream = Resolver.Resolve<IFileSystem>().OpenWrite(fileName, false))
                    using (StreamWriter writer = new StreamWriter(fileStream))
                    {
                        var finished = false;
                        while (!finished)
                        {
                            try
                            {
                                this.serializer.Serialize(writer, obj);
                                writer.Flush();
                                finished = true;
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                        }
                    }
                }
            });
        }

        public virtual bool RecordExists(string fileName)
        {
            return Resolver.Resolve<IFileSystem>().FileExists(fileName, false);
        }

        public virtual bool DeleteRecord(string fileName)
        {
            return Resolver.Resolve<IFileSystem>().DeleteFile(fileName, false);
        }
    }
}

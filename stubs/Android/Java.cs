// Stands in for the Android host: Mono.Android's Java.Lang, Java.IO, Java.Nio.Channels and Java.Util, and
// Android.Runtime (the Java bridge: here every "Java" object is a plain managed object).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject
    {
        public Object() { }

        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

        /// <summary>
        /// This is always zero here, as there is no Java peer, whereas on Android it is the
        /// object's JNI reference.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;

        public Class Class => new Class(GetType());

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { }
    }

    public sealed class Class : Object
    {
        readonly Type type;

        internal Class(Type type) { this.type = type; }

        /// <summary>
        /// This is the .NET full name, with '+' for nested types, not Java's class name as on
        /// Android.
        /// </summary>
        public string Name => type.FullName;
    }

    public interface IRunnable : Android.Runtime.IJavaObject
    {
        void Run();
    }

    public class Runnable : Object, IRunnable
    {
        readonly Action handler;

        public Runnable(Action handler) { this.handler = handler; }

        public void Run() => handler?.Invoke();
    }

    public interface ICharSequence : Android.Runtime.IJavaObject
    {
    }

    sealed class String : Object, ICharSequence
    {
        readonly string value;

        public String(string value) { this.value = value; }

        public override string ToString() => value;
    }

    public static class CharSequence
    {
        public static ICharSequence[] ArrayFromStringArray(string[] val) => val?.Select(s => (ICharSequence)new String(s)).ToArray();
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        readonly string path;

        public File(string pathname) { path = pathname; }

        public File(string parent, string child) { path = Path.Combine(parent, child); }

        public File(File parent, string child) : this(parent.path, child) { }

        public string AbsolutePath => Path.GetFullPath(path);

        public string Name => Path.GetFileName(path);

        public bool Exists() => System.IO.File.Exists(path) || Directory.Exists(path);

        public bool Mkdirs()
        {
            if (Exists())
                return false;
            Directory.CreateDirectory(path);
            return true;
        }

        public override string ToString() => path;
    }

    public class FileInputStream : Java.Lang.Object
    {
        readonly FileStream stream;

        public FileInputStream(File file) { stream = new FileStream(file.AbsolutePath, FileMode.Open, FileAccess.Read); }

        public Java.Nio.Channels.FileChannel Channel => new Java.Nio.Channels.FileChannel(stream);
    }

    public class FileOutputStream : Java.Lang.Object
    {
        readonly FileStream stream;

        public FileOutputStream(File file) { stream = new FileStream(file.AbsolutePath, FileMode.Create, FileAccess.Write); }

        public Java.Nio.Channels.FileChannel Channel => new Java.Nio.Channels.FileChannel(stream);
    }
}

namespace Java.Nio.Channels
{
    public class FileChannel : Java.Lang.Object
    {
        readonly FileStream stream;

        internal FileChannel(FileStream stream) { this.stream = stream; }

        public long Size() => stream.Length;

        /// <summary>Copies up to count bytes of src, from its current position, to position in this file.</summary>
        public long TransferFrom(FileChannel src, long position, long count)
        {
            // Java leaves this channel's position unchanged and transfers nothing when position is
            // past the end. Here the position moves to the end of what was written, and writing
            // past the end grows the file.
            stream.Position = position;
            var buffer = new byte[81920];
            long done = 0;
            int read;
            while (done < count && (read = src.stream.Read(buffer, 0, (int)Math.Min(buffer.Length, count - done))) > 0)
            {
                stream.Write(buffer, 0, read);
                done += read;
            }
            return done;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                stream.Dispose();
        }
    }
}

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        readonly string name;

        Locale(string name) { this.name = name; }

        /// <summary>This machine's culture, in Java's form ("en_US"); the POSIX locale is "en".</summary>
        public static Locale Default
        {
            get
            {
                var culture = CultureInfo.CurrentCulture.Name;
                return new Locale(culture.Length == 0 ? "en" : culture.Replace('-', '_'));
            }
        }

        public override string ToString() => name;
    }
}

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }

    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            if (instance == null)
                return null;
            return instance as TResult ?? throw new InvalidCastException($"{instance.GetType().FullName} is not a {typeof(TResult).FullName}");
        }
    }

    public class JavaList<T> : Collection<T>
    {
        public int Size() => Count;
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception e) { Exception = e; }

        public Exception Exception { get; }

        public bool Handled { get; set; }
    }

    public static class AndroidEnvironment
    {
        /// <summary>Raised on the UI thread for an exception that nothing caught there; unless a handler sets
        /// Handled, the app then crashes as on a device.</summary>
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        internal static void Raise(RaiseThrowableEventArgs e) => UnhandledExceptionRaiser?.Invoke(null, e);
    }

    public static class ResourceIdManager
    {
        /// <summary>Android renumbers the resource ids of library assemblies here; in the stand-in the app's
        /// assembly holds all its resources, so every id already has its final value.</summary>
        public static void UpdateIdValues() { }
    }
}

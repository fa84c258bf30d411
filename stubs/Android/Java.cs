// Stand-in for the Java.* part of Mono.Android: the Java members the Droid head calls, over System.IO.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object()
        {
        }

        /// <summary>
        /// The handle and ownership arguments are ignored in this stub; in Mono.Android this
        /// constructor wraps the existing Java object that the handle refers to.
        /// </summary>
        protected Object(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class Exception : System.Exception
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }

    public interface ICharSequence
    {
    }

    public interface IIterable : IEnumerable
    {
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public File(File parent, string child)
        {
            Path = System.IO.Path.Combine(parent.Path, child);
        }

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);

        public bool Mkdir()
        {
            if (Exists() || !System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(AbsolutePath)))
            {
                return false;
            }
            System.IO.Directory.CreateDirectory(Path);
            return true;
        }

        /// <summary>
        /// Only files are deleted here, so an empty directory gives false, unlike Java, whose
        /// delete also removes empty directories.
        /// </summary>
        public bool Delete()
        {
            if (System.IO.File.Exists(Path))
            {
                System.IO.File.Delete(Path);
                return true;
            }
            return false;
        }

        public override string ToString() => Path;
    }

    public class FileDescriptor : Java.Lang.Object
    {
        internal string Path;
    }

    public class FileOutputStream : Java.Lang.Object
    {
        readonly System.IO.FileStream stream;

        public FileOutputStream(File file)
        {
            stream = new System.IO.FileStream(file.Path, System.IO.FileMode.Create);
        }

        /// <summary>
        /// Opens the path the descriptor carries and truncates it, unlike Java, which writes to the
        /// descriptor's already open file without reopening it.
        /// </summary>
        public FileOutputStream(FileDescriptor fd)
        {
            stream = new System.IO.FileStream(fd.Path, System.IO.FileMode.Create);
        }

        public void Write(byte[] buffer) => stream.Write(buffer, 0, buffer.Length);

        public void Write(byte[] buffer, int offset, int count) => stream.Write(buffer, offset, count);

        public void Flush() => stream.Flush();

        public void Close() => stream.Dispose();

        protected override void Dispose(bool disposing) => stream.Dispose();
    }

    public class RandomAccessFile : Java.Lang.Object
    {
        readonly System.IO.FileStream stream;

        public RandomAccessFile(File file, string mode)
        {
            stream = mode.Contains("w") ? new System.IO.FileStream(file.Path, System.IO.FileMode.OpenOrCreate) : System.IO.File.OpenRead(file.Path);
        }

        public long Length() => stream.Length;

        public void ReadFully(byte[] buffer) => stream.ReadExactly(buffer, 0, buffer.Length);

        public void Close() => stream.Dispose();
    }
}

namespace Java.Util
{
    public class UUID : Java.Lang.Object
    {
        readonly Guid value;

        UUID(Guid value)
        {
            this.value = value;
        }

        public static UUID RandomUUID() => new UUID(Guid.NewGuid());

        public override string ToString() => value.ToString();
    }

    public class ArrayList : Java.Lang.Object, Java.Lang.IIterable
    {
        readonly List<object> items = new List<object>();

        public ArrayList(ICollection collection)
        {
            foreach (var item in collection)
            {
                items.Add(item);
            }
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}

namespace Java.Net
{
    public class Proxy : Java.Lang.Object
    {
    }
}

namespace Java.Nio.FileNio
{
    public static class Files
    {
    }
}

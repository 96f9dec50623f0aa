// Stand-in for the Android host: the Java.Lang, Java.IO and Java.Util types the app uses.
using System;
using System.Linq;

namespace Java.Lang
{
	public class Object : IDisposable, Android.Runtime.IJavaObject
	{
		internal object Value;
		public Object() { }
		internal Object(object value) { Value = value; }
		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
		protected virtual void Dispose(bool disposing) { }
		public override string ToString() => Value != null ? Value.ToString() : base.ToString();
	}

	public class Throwable : System.Exception
	{
		public Throwable() { }
		public Throwable(string message) : base(message) { }
	}

	public class Exception : Throwable
	{
		public Exception() { }
		public Exception(string message) : base(message) { }
	}

	public class RuntimeException : Exception
	{
		public RuntimeException(string message) : base(message) { }
	}

	public class IllegalStateException : RuntimeException
	{
		public IllegalStateException(string message) : base(message) { }
	}

	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException(string message) : base(message) { }
	}

	public interface IRunnable : Android.Runtime.IJavaObject
	{
		void Run();
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File(string path) { Path = path; }
		public File(string parent, string child) : this(System.IO.Path.Combine(parent, child)) { }
		public File(File parent, string child) : this(parent.Path, child) { }
		public string Path { get; }
		public string AbsolutePath => System.IO.Path.GetFullPath(Path);
		public string Name => System.IO.Path.GetFileName(Path);
		public bool IsFile => System.IO.File.Exists(Path);
		public bool IsDirectory => System.IO.Directory.Exists(Path);
		public bool Exists() => IsFile || IsDirectory;
		public bool Mkdirs() { if (IsDirectory) return false; System.IO.Directory.CreateDirectory(Path); return true; }
		public File[] ListFiles() => IsDirectory ? System.IO.Directory.GetFileSystemEntries(Path).OrderBy(p => p, StringComparer.Ordinal).Select(p => new File(p)).ToArray() : null;
		public override string ToString() => Path;
	}
}

namespace Java.Util
{
	public class Locale : Java.Lang.Object
	{
		public static Locale Default => new Locale { Language = AndroidHost.Host.Settings.Language };
		public string Language { get; private set; }
		public override string ToString() => Language;
	}
}

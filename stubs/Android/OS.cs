// Stand-in for the Android host: Android.OS (the UI thread's message queue, build info, storage, process).
using System;
using System.Collections.Generic;
using System.Threading;
using AndroidHost;

namespace Android.OS
{
	public class Looper : Java.Lang.Object
	{
		[ThreadStatic] static Looper current;
		readonly List<Message> queue = new List<Message>();
		long seq;
		bool busy, quit;
		internal Thread Thread;
		internal System.Exception Error;

		public static Looper MainLooper { get; internal set; }
		public static Looper MyLooper() => current;
		public static void Prepare()
		{
			if (current != null) throw new Java.Lang.RuntimeException("Only one Looper may be created per thread");
			current = new Looper { Thread = Thread.CurrentThread };
			lock (Host.Loopers) Host.Loopers.Add(current);
		}
		public static void Loop()
		{
			try { current.Run(); }
			finally { current = null; }
		}

		internal static Looper StartMain()
		{
			var looper = new Looper();
			looper.Thread = new Thread(() =>
			{
				current = looper;
				SynchronizationContext.SetSynchronizationContext(new LooperContext(looper));
				looper.Run();
			}) { IsBackground = true, Name = "main" };
			MainLooper = looper;
			looper.Thread.Start();
			return looper;
		}

		internal void Enqueue(Message msg, long delayMs)
		{
			lock (queue)
			{
				msg.When = System.Environment.TickCount64 + Math.Max(0, delayMs);
				msg.Seq = seq++;
				int i = queue.FindIndex(m => m.When > msg.When);
				queue.Insert(i < 0 ? queue.Count : i, msg);
				Monitor.PulseAll(queue);
			}
		}

		internal void Remove(Handler target, int what)
		{
			lock (queue) queue.RemoveAll(m => m.Target == target && m.What == what && m.Callback == null);
		}

		internal void Quit() { lock (queue) { quit = true; queue.Clear(); Monitor.PulseAll(queue); } }

		internal bool IsIdle { get { lock (queue) return quit || !busy && (queue.Count == 0 || queue[0].When > System.Environment.TickCount64); } }

		internal void WaitIdle(int timeoutMs)
		{
			long end = System.Environment.TickCount64 + timeoutMs;
			lock (queue)
				while (!quit && (busy || queue.Count > 0 && queue[0].When <= System.Environment.TickCount64))
				{
					if (System.Environment.TickCount64 > end) throw new TimeoutException("the UI thread did not become idle");
					Monitor.Wait(queue, 20);
				}
		}

		void Run()
		{
			while (true)
			{
				Message msg;
				lock (queue)
				{
					while (true)
					{
						if (quit) return;
						long now = System.Environment.TickCount64;
						if (queue.Count > 0 && queue[0].When <= now) break;
						Monitor.Wait(queue, queue.Count > 0 ? (int)Math.Min(1000, queue[0].When - now) : 1000);
					}
					msg = queue[0];
					queue.RemoveAt(0);
					busy = true;
				}
				try
				{
					if (msg.Callback != null) msg.Callback();
					else msg.Target.HandleMessage(msg);
				}
				catch (System.Exception e)
				{
					Error ??= e;
					Host.Crash(e);
				}
				finally
				{
					lock (queue) { busy = false; Monitor.PulseAll(queue); }
				}
			}
		}
	}

	internal class LooperContext : SynchronizationContext
	{
		readonly Looper looper;
		internal LooperContext(Looper looper) { this.looper = looper; }
		public override void Post(SendOrPostCallback d, object state) => new Handler(looper).Post(() => d(state));
		public override SynchronizationContext CreateCopy() => this;
	}

	public class Handler : Java.Lang.Object
	{
		readonly Looper looper;
		public Handler() : this(Looper.MyLooper() ?? throw new Java.Lang.RuntimeException("Can't create handler inside thread that has not called Looper.prepare()")) { }
		public Handler(Looper looper) { this.looper = looper; }
		public virtual void HandleMessage(Message msg) { }
		public bool Post(Action action) => PostDelayed(action, 0);
		public bool PostDelayed(Action action, long delayMillis) { looper.Enqueue(new Message { Target = this, Callback = action }, delayMillis); return true; }
		public bool SendMessage(Message msg) => SendMessageDelayed(msg, 0);
		public bool SendMessageDelayed(Message msg, long delayMillis) { msg.Target = this; looper.Enqueue(msg, delayMillis); return true; }
		public bool SendEmptyMessage(int what) => SendEmptyMessageDelayed(what, 0);
		public bool SendEmptyMessageDelayed(int what, long delayMillis) => SendMessageDelayed(new Message { What = what }, delayMillis);
		public void RemoveMessages(int what) => looper.Remove(this, what);
	}

	public sealed class Message : Java.Lang.Object
	{
		internal long When, Seq;
		internal Action Callback;
		public Handler Target { get; set; }
		public int What { get; set; }
		public int Arg1 { get; set; }
		public int Arg2 { get; set; }
		public Java.Lang.Object Obj { get; set; }
		public Bundle Data { get; set; } = new Bundle();
		public static Message Obtain(Handler h, int what, int arg1, int arg2) => new Message { Target = h, What = what, Arg1 = arg1, Arg2 = arg2 };
	}

	public sealed class Bundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
		public void PutString(string key, string value) => Values[key] = value;
		public void PutDouble(string key, double value) => Values[key] = value;
		public string GetString(string key) => Values.TryGetValue(key, out var v) ? v as string : null;
	}

	public interface IBinder : Android.Runtime.IJavaObject { }

	public class Binder : Java.Lang.Object, IBinder { }

	public sealed class Messenger : Java.Lang.Object
	{
		readonly Handler target;
		public Messenger(Handler target) { this.target = target; }
		public Messenger(IBinder target) { this.target = (target as HandlerBinder)?.Target; }
		public IBinder Binder => new HandlerBinder { Target = target };
		public void Send(Message message) { if (target == null) throw new RemoteException("the target is gone"); target.SendMessage(message); }
		class HandlerBinder : Android.OS.Binder { internal Handler Target; }
	}

	public class RemoteException : Android.Util.AndroidException
	{
		public RemoteException(string message) : base(message) { }
	}

	public enum BuildVersionCodes { Honeycomb = 11, Lollipop = 21, M = 23, P = 28, Q = 29, R = 30, UpsideDownCake = 34 }

	public static class Build
	{
		public static class VERSION
		{
			public static BuildVersionCodes SdkInt => (BuildVersionCodes)Host.Settings.SdkInt;
		}
	}

	public static class Environment
	{
		public const string DirectoryDownloads = "Download";
		public const string DirectoryPictures = "Pictures";
		public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(Host.StoragePath("storage", type));
	}

	// file-system statistics: the free space of the folder's volume
	public class StatFs : Java.Lang.Object
	{
		readonly string path;
		public StatFs(string path) { this.path = path; }
		public long AvailableBytes => new System.IO.DriveInfo(System.IO.Path.GetFullPath(path)).AvailableFreeSpace;
	}

	public static class Process
	{
		public static int MyPid() => System.Environment.ProcessId;
		public static void KillProcess(int pid) { if (pid == MyPid()) Host.EndProcess(); }
	}

	public static class StrictMode
	{
		public static void SetVmPolicy(VmPolicy policy) { }

		public sealed class VmPolicy : Java.Lang.Object
		{
			public sealed class Builder : Java.Lang.Object
			{
				public VmPolicy Build() => new VmPolicy();
			}
		}
	}
}

// Stand-in for the Android host: Android.Content (contexts, intents, services, broadcasts, packages, resources).
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content.PM;
using Android.Content.Res;
using AndroidHost;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string LocationService = "location";
		public const string NotificationService = "notification";
		public const string ConnectivityService = "connectivity";
		public const string InputMethodService = "input_method";

		public virtual Context ApplicationContext => Android.App.Application.Context;
		public ContentResolver ContentResolver { get; } = new ContentResolver();
		public Resources Resources => Resources.System;
		public PackageManager PackageManager { get; } = new PackageManager();
		public string PackageName => Host.PackageName;
		// The host process this context belongs to: once Host.Reset ends it, what its threads still run finds no network.
		readonly int process = Host.ProcessNumber;

		public int GetColor(int id) => Host.ColorValue(id).ToArgb();
		public Java.IO.File GetExternalFilesDir(string type) => new Java.IO.File(Host.StoragePath("files", type));
		public Permission CheckSelfPermission(string permission) => Host.Settings.DeniedPermissions.Contains(permission) ? Permission.Denied : Permission.Granted;

		public Java.Lang.Object GetSystemService(string name) => name switch
		{
			LocationService => Android.Locations.LocationManager.Instance,
			NotificationService => new Android.App.NotificationManager(),
			ConnectivityService => new Android.Net.ConnectivityManager { Ended = process != Host.ProcessNumber },
			InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
			_ => null,
		};

		public virtual void StartActivity(Intent intent) => Host.StartActivity(this, intent, null, -1);
		public ComponentName StartService(Intent service) => Host.StartService(service);
		public ComponentName StartForegroundService(Intent service) => Host.StartService(service);
		public bool BindService(Intent service, IServiceConnection conn, Bind flags) => Host.BindService(service, conn);
		public void UnbindService(IServiceConnection conn) => Host.UnbindService(conn);
		public void SendBroadcast(Intent intent) => Host.Broadcast(Host.GlobalReceivers, intent);
		public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { lock (Host.GlobalReceivers) Host.GlobalReceivers.Add((receiver, filter)); return null; }
		public void UnregisterReceiver(BroadcastReceiver receiver) { lock (Host.GlobalReceivers) Host.GlobalReceivers.RemoveAll(r => r.Item1 == receiver); }
	}

	public class ContextWrapper : Context
	{
		public ContextWrapper() { }
		public ContextWrapper(Context baseContext) { BaseContext = baseContext; }
		public Context BaseContext { get; protected set; }
	}

	[Flags]
	public enum ActivityFlags { NewTask = 268435456, ReorderToFront = 131072, ClearTop = 67108864 }

	[Flags]
	public enum Bind { AutoCreate = 1 }

	public class Intent : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> Extras = new Dictionary<string, object>();
		public Intent() { }
		public Intent(string action) { Action = action; }
		public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public Intent(Context packageContext, Type type) { Component = new ComponentName(Host.PackageName, type.FullName) { Type = type }; }

		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public ActivityFlags Flags { get; private set; }
		public ComponentName Component { get; private set; }

		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent SetClassName(string packageName, string className) { Component = new ComponentName(packageName, className); return this; }
		public Intent PutExtra(string name, string value) => Put(name, value);
		public Intent PutExtra(string name, int value) => Put(name, value);
		public Intent PutExtra(string name, bool value) => Put(name, value);
		public Intent PutExtra(string name, double value) => Put(name, value);
		public Intent PutExtra(string name, Java.Lang.Object value) => Put(name, value);
		public Intent PutStringArrayListExtra(string name, IList<string> value) => Put(name, value);
		Intent Put(string name, object value) { Extras[name] = value; return this; }

		public Java.Lang.Object GetParcelableExtra(string name) => Extras.TryGetValue(name, out var v) ? v as Java.Lang.Object : null;
		public IList<string> GetStringArrayListExtra(string name) => Extras.TryGetValue(name, out var v) ? v as IList<string> : null;
	}

	public class IntentFilter : Java.Lang.Object
	{
		internal readonly List<string> Actions = new List<string>();
		public IntentFilter() { }
		public IntentFilter(string action) { Actions.Add(action); }
		public void AddAction(string action) => Actions.Add(action);
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	public class ComponentName : Java.Lang.Object
	{
		internal Type Type;
		public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
		public string PackageName { get; }
		public string ClassName { get; }
	}

	public interface IServiceConnection : Android.Runtime.IJavaObject
	{
		void OnServiceConnected(ComponentName name, Android.OS.IBinder service);
		void OnServiceDisconnected(ComponentName name);
	}

	public interface ISharedPreferencesOnSharedPreferenceChangeListener : Android.Runtime.IJavaObject
	{
		void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key);
	}

	public interface ISharedPreferences : Android.Runtime.IJavaObject
	{
		void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
		void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
	}

	internal class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		readonly List<ISharedPreferencesOnSharedPreferenceChangeListener> listeners = new List<ISharedPreferencesOnSharedPreferenceChangeListener>();
		public void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener) { if (!listeners.Contains(listener)) listeners.Add(listener); }
		public void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener) => listeners.Remove(listener);
	}

	public class ActivityNotFoundException : Java.Lang.RuntimeException
	{
		public ActivityNotFoundException(string message) : base(message) { }
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		public int Which { get; }
	}

	public class ContentResolver : Java.Lang.Object
	{
		static string FilePath(Android.Net.Uri uri) => uri?.FilePath ?? throw new FileNotFoundException("No content provider: " + uri);
		public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(FilePath(uri));
		public int Delete(Android.Net.Uri url, string where, string[] selectionArgs)
		{
			string path = FilePath(url);
			if (!File.Exists(path)) return 0;
			File.Delete(path);
			return 1;
		}
	}
}

namespace Android.Content.PM
{
	public enum Permission { Denied = -1, Granted = 0 }

	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

	[Flags]
	public enum ConfigChanges { Mcc = 1, Mnc = 2, Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024 }

	public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

	[Flags]
	public enum PackageInfoFlags { None = 0 }

	public class PackageManager : Java.Lang.Object
	{
		public Intent GetLaunchIntentForPackage(string packageName) => packageName == Host.PackageName && Host.LauncherType != null ? new Intent(Android.App.Application.Context, Host.LauncherType) : null;

		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
		{
			if (packageName != Host.PackageName) throw new NameNotFoundException(packageName);
			return new PackageInfo { PackageName = packageName, VersionName = Host.VersionName };
		}

		public IList<ResolveInfo> QueryIntentServices(Intent intent, PackageInfoFlags flags) => new List<ResolveInfo>();

		public class NameNotFoundException : Java.Lang.Exception
		{
			public NameNotFoundException(string name) : base(name) { }
		}
	}

	public class PackageInfo : Java.Lang.Object
	{
		public string PackageName { get; set; }
		public string VersionName { get; set; }
	}

	public class ApplicationInfo : Java.Lang.Object
	{
		public string PackageName { get; set; }
	}

	public class ServiceInfo : Java.Lang.Object
	{
		public ApplicationInfo ApplicationInfo { get; set; }
	}

	public class ResolveInfo : Java.Lang.Object
	{
		public ServiceInfo ServiceInfo { get; set; }
	}
}

namespace Android.Content.Res
{
	public class Configuration : Java.Lang.Object { }

	public class Resources : Java.Lang.Object
	{
		internal static Resources System => new Resources();

		public class NotFoundException : Java.Lang.RuntimeException
		{
			public NotFoundException(string message) : base(message) { }
		}

		public Android.Util.DisplayMetrics DisplayMetrics => new Android.Util.DisplayMetrics
		{
			WidthPixels = Host.Settings.ScreenWidth,
			HeightPixels = Host.Settings.ScreenHeight,
			Density = Host.Settings.Density,
			Xdpi = Host.Settings.Density * 160,
			Ydpi = Host.Settings.Density * 160,
		};
	}
}

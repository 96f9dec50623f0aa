// Stand-in for the Android host: the host itself (settings, the UI thread, the activity stack, services, resources, device parts) and its control API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace AndroidHost
{
	public class HostSettings
	{
		public bool Connected { get; set; } = true;
		public bool PlayServicesAvailable { get; set; } = true;
		public int SdkInt { get; set; } = 34;
		public int ScreenWidth { get; set; } = 1080;
		public int ScreenHeight { get; set; } = 2340;
		public float Density { get; set; } = 2.75f;
		public string Language { get; set; } = "en";
		public HashSet<string> DeniedPermissions { get; } = new HashSet<string>();
		string dataDir;
		// The app's private files (Environment.SpecialFolder.Personal) live under DataDir/files.
		public string DataDir
		{
			get { return dataDir; }
			set
			{
				dataDir = value;
				string home = Path.Combine(value, "files");
				Directory.CreateDirectory(Path.Combine(home, "Documents"));
				System.Environment.SetEnvironmentVariable("HOME", home);
			}
		}

		public HostSettings() { DataDir = Path.Combine(Directory.GetCurrentDirectory(), "device"); }
	}

	public static class Host
	{
		static readonly object sync = new object();
		static readonly List<Activity> stack = new List<Activity>();
		static readonly Dictionary<Type, (Service service, IBinder binder)> services = new Dictionary<Type, (Service, IBinder)>();
		static readonly List<(IServiceConnection, Type)> bindings = new List<(IServiceConnection, Type)>();
		static readonly List<string> output = new List<string>();
		static readonly Dictionary<string, Queue<string>> fed = new Dictionary<string, Queue<string>> { ["scan"] = new Queue<string>(), ["speech"] = new Queue<string>() };
		static (string kind, Action<string> answer) pending;
		static Looper main;
		static int startId;
		static Assembly appAssembly;
		static Type resourceType;

		internal static Application App;
		internal static Android.Locations.LocationManager Locations;
		internal static Android.Gms.Location.FusedLocationProviderClient Fused;
		internal static AndroidX.LocalBroadcastManager.Content.LocalBroadcastManager LocalBroadcasts;
		internal static ISharedPreferences Preferences;
		internal static readonly List<(BroadcastReceiver, IntentFilter)> GlobalReceivers = new List<(BroadcastReceiver, IntentFilter)>();
		internal static readonly List<Looper> Loopers = new List<Looper>();
		internal static Type LauncherType;

		static Host() => Reset();

		public static HostSettings Settings { get; private set; }
		public static bool ProcessEnded { get; private set; }
		internal static int ProcessNumber { get; private set; }
		public static IReadOnlyList<string> Output { get { lock (output) return output.ToList(); } }
		public static Activity CurrentActivity { get { lock (stack) return stack.LastOrDefault(); } }

		public static void Reset()
		{
			lock (sync)
			{
				main?.Quit();
				lock (Loopers) { Loopers.ForEach(l => l.Quit()); Loopers.Clear(); }
				lock (stack) stack.Clear();
				services.Clear();
				bindings.Clear();
				GlobalReceivers.Clear();
				lock (output) output.Clear();
				foreach (var q in fed.Values) q.Clear();
				pending = default;
				ProcessEnded = false;
				ProcessNumber++;
				Settings = new HostSettings();
				App = new Application();
				Locations = new Android.Locations.LocationManager();
				Fused = new Android.Gms.Location.FusedLocationProviderClient();
				LocalBroadcasts = new AndroidX.LocalBroadcastManager.Content.LocalBroadcastManager();
				Preferences = new SharedPreferences();
				main = Looper.StartMain();
			}
		}

		public static void StartLauncher(Assembly app)
		{
			appAssembly = app;
			var launcher = app.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
				?? throw new InvalidOperationException("no [Activity(MainLauncher = true)] class in " + app.GetName().Name);
			Start(launcher);
		}

		public static void Start(Type activity)
		{
			appAssembly ??= activity.Assembly;
			LauncherType ??= activity;
			Run(() => Launch(activity, new Intent(App, activity) { Action = "android.intent.action.MAIN" }));
		}

		public static void Run(Action action)
		{
			if (Looper.MyLooper() == main) { action(); return; }
			ExceptionDispatchInfo error = null;
			new Handler(main).Post(() => { try { action(); } catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); } });
			WaitIdle();
			error?.Throw();
		}

		public static void WaitIdle()
		{
			main.WaitIdle(30000);
			var e = main.Error;
			main.Error = null;
			if (e != null) ExceptionDispatchInfo.Capture(e).Throw();
		}

		public static string Describe()
		{
			string text = "(process ended)\n";
			if (!ProcessEnded) Run(() => text = DescribeScreen());
			return text;
		}

		public static void Tap(int id) => Run(() => { var v = Shown(id); if (!v.Enabled) throw new InvalidOperationException(IdName(id) + " is disabled"); v.PerformClick(); });

		public static void TypeText(int id, string text) => Run(() =>
		{
			var tv = Shown(id) as TextView ?? throw new InvalidOperationException(IdName(id) + " is not a text field");
			tv.Text = text;
			CurrentActivity.CurrentFocus = tv;
		});

		public static void TapRow(int listViewId, int position) => Run(() =>
		{
			var list = Shown(listViewId) as AdapterView ?? throw new InvalidOperationException(IdName(listViewId) + " is not a list");
			if (list.Adapter == null || position < 0 || position >= list.Adapter.Count) throw new ArgumentOutOfRangeException(nameof(position));
			list.PerformItemClick(list is ListView ? list.GetChildAt(position) : null, position, list.Adapter.GetItemId(position));
		});

		public static void Draw(int padId, params System.Drawing.PointF[] stroke) => Run(() =>
			(Shown(padId) as SignaturePad.SignaturePadView ?? throw new InvalidOperationException(IdName(padId) + " is not a signature pad")).AddStroke(stroke));

		public static void Back() => Run(() =>
		{
			var answer = pending.answer;
			pending = default;
			if (answer != null) { answer(null); return; }
			var act = CurrentActivity;
			if (act == null) return;
			var dialog = act.Dialogs.LastOrDefault();
			if (dialog != null) { if (dialog.Cancelable) dialog.Dismiss(); return; }
			act.OnBackPressed();
		});

		public static void FeedLocation(double lat, double lon, float? speed = null, float? bearing = null)
		{
			var loc = new Android.Locations.Location(Android.Locations.LocationManager.GpsProvider)
			{
				Latitude = lat, Longitude = lon, Speed = speed ?? 0, HasSpeed = speed.HasValue, Bearing = bearing ?? 0, HasBearing = bearing.HasValue,
				Accuracy = 5, Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
			};
			Locations.Deliver(loc);
			Fused.Deliver(loc);
			WaitIdle();
		}

		public static void FeedScan(string code) => Feed("scan", code);

		public static void FeedSpeech(string phrase) => Feed("speech", phrase);

		static void Feed(string kind, string value)
		{
			Action<string> answer = null;
			lock (sync)
			{
				if (pending.kind == kind) { answer = pending.answer; pending = default; }
				else fed[kind].Enqueue(value);
			}
			if (answer != null) Run(() => answer(value));
			else WaitIdle();
		}

		internal static Task<ZXing.Result> NextScan()
		{
			var result = new TaskCompletionSource<ZXing.Result>(TaskCreationOptions.RunContinuationsAsynchronously);
			var caller = CurrentActivity;
			Post(() => Device("scan", caller, code => result.TrySetResult(code == null ? null : new ZXing.Result(code, Encoding.UTF8.GetBytes(code), null, ZXing.BarcodeFormat.CODE_128))));
			return result.Task;
		}

		internal static void Emit(string line)
		{
			lock (output) output.Add(line);
			Console.WriteLine(line);
		}

		internal static void Crash(Exception e) => Console.Error.WriteLine("[crash] " + e);

		internal static void EndProcess()
		{
			ProcessEnded = true;
			Emit("[process] killed");
			main.Quit();
		}

		static void Post(Action action) => new Handler(main).Post(action);

		// activities

		static void Launch(Type type, Intent intent)
		{
			var prev = CurrentActivity;
			var act = (Activity)Activator.CreateInstance(type, true);
			act.Intent = intent;
			prev?.MoveTo(1);
			lock (stack) stack.Add(act);
			act.Create();
			act.MoveTo(2);
			prev?.MoveTo(0);
		}

		internal static void StartActivity(Context from, Intent intent, Fragment fragment, int requestCode)
		{
			var caller = from as Activity;
			var type = intent.Component?.Type;
			if (type != null && typeof(Activity).IsAssignableFrom(type)) { Post(() => Launch(type, intent)); return; }
			if (requestCode >= 0 && intent.Action == Android.Provider.MediaStore.ActionImageCapture)
			{
				string path = (intent.GetParcelableExtra(Android.Provider.MediaStore.ExtraOutput) as Android.Net.Uri)?.FilePath;
				Emit("[camera] photo" + (path != null ? " -> " + path : ""));
				if (path != null) WritePlaceholderJpeg(path);
				Post(() => Device(null, caller, v => Deliver(caller, fragment, requestCode, Result.Ok, null)));
				return;
			}
			if (requestCode >= 0 && intent.Action == Android.Speech.RecognizerIntent.ActionRecognizeSpeech)
			{
				Emit("[speech] listening");
				Post(() => Device("speech", caller, phrase => Deliver(caller, fragment, requestCode, phrase == null ? Result.Canceled : Result.Ok,
					phrase == null ? null : new Intent().PutStringArrayListExtra(Android.Speech.RecognizerIntent.ExtraResults, new List<string> { phrase }))));
				return;
			}
			if (requestCode < 0 && intent.Component == null && intent.Action != null) { Emit("[intent] " + intent.Action + " " + intent.Data); return; }
			throw new ActivityNotFoundException("No Activity found to handle " + (intent.Action ?? intent.Component?.ClassName));
		}

		static void Deliver(Activity caller, Fragment fragment, int requestCode, Result result, Intent data)
		{
			if (fragment != null) fragment.OnActivityResult(requestCode, result, data);
			else caller.Result(requestCode, result, data);
		}

		internal static void Device(string kind, Activity caller, Action<string> answer)
		{
			caller?.MoveTo(0);
			void done(string value) { answer(value); caller?.MoveTo(2); }
			lock (sync)
			{
				if (kind == null || fed[kind].Count > 0) { string v = kind == null ? "" : fed[kind].Dequeue(); Post(() => done(v)); return; }
				pending = (kind, done);
			}
		}

		static void WritePlaceholderJpeg(string path)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using var bmp = new SkiaSharp.SKBitmap(640, 480);
			bmp.Erase(SkiaSharp.SKColors.White);
			using var data = bmp.Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 80);
			using var f = File.Create(path);
			data.SaveTo(f);
		}

		internal static void Finish(Activity act)
		{
			act.IsFinishing = true;
			Post(() =>
			{
				bool top;
				lock (stack) { if (!stack.Contains(act)) return; top = stack.Last() == act; stack.Remove(act); }
				act.MoveTo(1);
				if (top) CurrentActivity?.MoveTo(2);
				act.MoveTo(-1);
			});
		}

		// services and broadcasts

		static Service Obtain(Type type)
		{
			if (services.TryGetValue(type, out var s)) return s.service;
			var service = (Service)Activator.CreateInstance(type, true);
			services[type] = (service, null);
			service.OnCreate();
			return service;
		}

		internal static ComponentName StartService(Intent intent)
		{
			var type = intent.Component?.Type;
			if (type == null || !typeof(Service).IsAssignableFrom(type)) return null;
			Post(() => Obtain(type).OnStartCommand(intent, 0, ++startId));
			return intent.Component;
		}

		internal static bool BindService(Intent intent, IServiceConnection conn)
		{
			var type = intent.Component?.Type;
			if (type == null || !typeof(Service).IsAssignableFrom(type)) return false;
			Post(() =>
			{
				var service = Obtain(type);
				var binder = services[type].binder ?? service.OnBind(intent);
				services[type] = (service, binder);
				bindings.Add((conn, type));
				if (binder != null) conn.OnServiceConnected(intent.Component, binder);
			});
			return true;
		}

		internal static void UnbindService(IServiceConnection conn)
		{
			Post(() =>
			{
				if (bindings.RemoveAll(b => b.Item1 == conn) == 0) throw new Java.Lang.IllegalArgumentException("Service not registered");
			});
		}

		internal static void StopService(Service service)
		{
			Post(() =>
			{
				if (!services.TryGetValue(service.GetType(), out var s) || s.service != service) return;
				services.Remove(service.GetType());
				service.OnDestroy();
			});
		}

		internal static bool Broadcast(List<(BroadcastReceiver, IntentFilter)> receivers, Intent intent)
		{
			List<BroadcastReceiver> matched;
			lock (receivers) matched = receivers.Where(r => r.Item2.Actions.Contains(intent.Action)).Select(r => r.Item1).ToList();
			foreach (var r in matched) Post(() => r.OnReceive(App, intent));
			return matched.Count > 0;
		}

		// app resources

		internal static string PackageName => Manifest()?.Attribute("package")?.Value ?? AppAssembly?.GetName().Name.ToLowerInvariant();
		internal static string VersionName => Manifest()?.Attribute(LayoutInflater.AndroidNs + "versionName")?.Value ?? AppAssembly?.GetName().Version?.ToString();

		static XElement Manifest()
		{
			foreach (var p in new[] { "AndroidManifest.xml", "Properties/AndroidManifest.xml" })
			{
				string path = Path.Combine(AppContext.BaseDirectory, p);
				if (File.Exists(path)) return XDocument.Load(path).Root;
			}
			return null;
		}

		static Assembly AppAssembly => appAssembly ??= ResourceClass?.Assembly;

		static Type ResourceClass => resourceType ??= (appAssembly != null ? new[] { appAssembly } : AppDomain.CurrentDomain.GetAssemblies())
			.Where(a => a != typeof(Host).Assembly && !a.IsDynamic)
			.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
			.FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null);

		static IEnumerable<FieldInfo> Fields(string kind) => ResourceClass?.GetNestedType(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int))
			?? throw new Android.Content.Res.Resources.NotFoundException("the app has no Resource." + kind);

		internal static string ResourceName(string kind, int id) => Fields(kind).FirstOrDefault(f => (int)f.GetValue(null) == id)?.Name
			?? throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x") + " is not in Resource." + kind);

		internal static int ResourceId(string kind, string name) => (int?)Fields(kind).FirstOrDefault(f => f.Name == name)?.GetValue(null)
			?? throw new Android.Content.Res.Resources.NotFoundException("Resource." + kind + "." + name + " does not exist");

		static readonly FieldInfo[] frameworkIds = typeof(Android.Resource.Id).GetFields();

		// A name is the app's id of that name first, then Android's own.
		public static int IdNumber(string name) => (int?)ResourceClass?.GetNestedType("Id")?.GetField(name)?.GetValue(null)
			?? (int?)frameworkIds.FirstOrDefault(f => f.Name.Equals(name, StringComparison.OrdinalIgnoreCase))?.GetValue(null) ?? ResourceId("Id", name);

		public static string IdName(int id) => frameworkIds.FirstOrDefault(f => (int)f.GetValue(null) == id)?.Name.ToLowerInvariant() ?? TryName("Id", id) ?? "0x" + id.ToString("x");

		internal static string TryName(string kind, int id)
		{
			try { return ResourceName(kind, id); }
			catch (Android.Content.Res.Resources.NotFoundException) { return null; }
		}

		internal static string Value(string element, string name)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "values");
			var value = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml").SelectMany(f => XDocument.Load(f).Root.Elements(element)).FirstOrDefault(e => (string)e.Attribute("name") == name)?.Value : null;
			return value ?? throw new Android.Content.Res.Resources.NotFoundException("Resources/values has no <" + element + " name=\"" + name + "\">");
		}

		internal static string StringValue(string name) => Value("string", name);
		internal static Android.Graphics.Color ColorValue(int id) => Android.Graphics.Color.ParseColor(Value("color", ResourceName("Color", id)));

		internal static string StoragePath(string area, string type)
		{
			string path = Path.Combine(Settings.DataDir, area, type ?? "");
			if (area != "storage") Directory.CreateDirectory(path);
			return path;
		}

		// the screen

		static View Shown(int id)
		{
			var act = CurrentActivity ?? throw new InvalidOperationException("no activity is shown");
			var dialog = act.Dialogs.LastOrDefault();
			return FindShown(dialog != null ? dialog.Content : act.ContentView, id)
				?? throw new InvalidOperationException("no view " + IdName(id) + " (" + id + ") is shown" + (dialog != null ? " in the dialog on top" : ""));
		}

		static View FindShown(View v, int id)
		{
			if (v.Visibility != ViewStates.Visible) return null;
			if (v.Id == id && id != -1) return v;
			return v is ViewGroup g ? g.Children.Select(c => FindShown(c, id)).FirstOrDefault(c => c != null) : null;
		}

		static string DescribeScreen()
		{
			var sb = new StringBuilder();
			var act = CurrentActivity;
			if (act == null) return ProcessEnded ? "(process ended)\n" : "(no activity)\n";
			sb.AppendLine("activity " + act.GetType().Name);
			foreach (var v in act.ContentView.Children) DescribeView(sb, v, 1);
			foreach (var d in act.Dialogs.ToList())
			{
				sb.AppendLine("dialog " + (d.Owner?.GetType().Name ?? d.GetType().Name));
				DescribeView(sb, d.Content, 1);
			}
			if (pending.kind != null) sb.AppendLine(pending.kind + " input open (" + (pending.kind == "scan" ? "scan CODE" : "say PHRASE") + ", or back)");
			return sb.ToString();
		}

		static void DescribeView(StringBuilder sb, View v, int depth)
		{
			if (v.Visibility != ViewStates.Visible) return;
			string text = v.Describe();
			bool show = v.Id != -1 || text != null;
			if (show)
				sb.Append(' ', depth * 2).Append(v.GetType().Name).Append(v.Id != -1 ? " #" + IdName(v.Id) + " (" + v.Id + ")" : "").Append(v.Enabled ? "" : " disabled").AppendLine(text != null ? " " + text : "");
			if (v is Spinner || !(v is ViewGroup g)) return;
			for (int i = 0; i < g.ChildCount; i++)
			{
				if (v is ListView) sb.Append(' ', (depth + 1) * 2).AppendLine("row " + i);
				DescribeView(sb, g.GetChildAt(i), depth + (show ? 1 : 0) + (v is ListView ? 1 : 0));
			}
		}
	}

	// the user leaving the app (Home) and coming back to it
	public static class Lifecycle
	{
		public static void Home() => Host.Run(() => Host.CurrentActivity.MoveTo(0));

		public static void Return() => Host.Run(() => Host.CurrentActivity.MoveTo(2));
	}
}

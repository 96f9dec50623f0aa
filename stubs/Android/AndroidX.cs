// Stand-in for the Android host: the AndroidX libraries the app uses (permissions, file provider, EXIF, local broadcasts, preferences).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidHost;

namespace AndroidX.Core.App
{
	public static class ActivityCompat
	{
		public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
		{
			var results = permissions.Select(p => activity.CheckSelfPermission(p)).ToArray();
			new Handler(Looper.MainLooper).Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
		}
	}
}

namespace AndroidX.Core.Content
{
	public static class ContextCompat
	{
		public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
	}

	public class FileProvider : ContentProvider
	{
		public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) => Android.Net.Uri.ForFile(authority, file.AbsolutePath);
	}

	public class ContentProvider : Java.Lang.Object { }
}

namespace AndroidX.Core.Graphics
{
	public static class ColorUtils { }
}

namespace AndroidX.ExifInterface.Media
{
	public class ExifInterface : Java.Lang.Object
	{
		public const string TagOrientation = "Orientation";
		readonly int orientation;

		public ExifInterface(string filename) { using var s = File.OpenRead(filename); orientation = Read(s); }
		public ExifInterface(Stream inputStream) { orientation = Read(inputStream); }

		static int Read(Stream s)
		{
			using var codec = SkiaSharp.SKCodec.Create(s);
			return codec == null ? 0 : (int)codec.EncodedOrigin;
		}

		public int GetAttributeInt(string tag, int defaultValue) => tag == TagOrientation && orientation > 0 ? orientation : defaultValue;
	}
}

namespace AndroidX.LocalBroadcastManager.Content
{
	public class LocalBroadcastManager : Java.Lang.Object
	{
		internal readonly List<(BroadcastReceiver, IntentFilter)> Receivers = new List<(BroadcastReceiver, IntentFilter)>();
		public static LocalBroadcastManager GetInstance(Context context) => Host.LocalBroadcasts;
		public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { lock (Receivers) Receivers.Add((receiver, filter)); }
		public void UnregisterReceiver(BroadcastReceiver receiver) { lock (Receivers) Receivers.RemoveAll(r => r.Item1 == receiver); }
		public bool SendBroadcast(Intent intent) => Host.Broadcast(Receivers, intent);
	}
}

namespace AndroidX.Preference
{
	public static class PreferenceManager
	{
		public static ISharedPreferences GetDefaultSharedPreferences(Context context) => Host.Preferences;
	}
}

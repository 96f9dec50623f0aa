// Stand-in for the Android host: small Android namespaces (manifest, runtime, util, net, provider, media, animation, speech).
using System;
using System.Collections.Generic;
using System.IO;
using AndroidHost;

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
			public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
			public const string AccessNetworkState = "android.permission.ACCESS_NETWORK_STATE";
			public const string AccessWifiState = "android.permission.ACCESS_WIFI_STATE";
			public const string Camera = "android.permission.CAMERA";
			public const string ReadMediaAudio = "android.permission.READ_MEDIA_AUDIO";
			public const string ReadMediaImages = "android.permission.READ_MEDIA_IMAGES";
			public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
		}
	}

	public static class Resource
	{
		public static class Id
		{
			public const int Content = 16908290;
			public const int Message = 16908299;
			public const int Button1 = 16908313;
			public const int Button2 = 16908314;
			public const int Button3 = 16908315;
		}

		public static class Layout
		{
			public const int SimpleSpinnerItem = 17367048;
			public const int SimpleSpinnerDropDownItem = 17367049;
		}
	}
}

namespace Android.Runtime
{
	public interface IJavaObject { }

	[AttributeUsage(AttributeTargets.All)]
	public class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Util
{
	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

	public interface IAttributeSet { }

	public class AndroidException : System.Exception
	{
		public AndroidException(string message) : base(message) { }
	}

	public class DisplayMetrics : Java.Lang.Object
	{
		public float Density { get; set; }
		public int HeightPixels { get; set; }
		public int WidthPixels { get; set; }
		public float Xdpi { get; set; }
		public float Ydpi { get; set; }
	}

	public static class Log
	{
		public static int Warn(string tag, string msg) { Console.Error.WriteLine("[log] W/" + tag + ": " + msg); return 0; }
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		internal string Text;
		internal string FilePath;
		public static Uri Parse(string uriString) => new Uri { Text = uriString, FilePath = uriString != null && uriString.StartsWith("file://") ? uriString.Substring(7) : null };
		internal static Uri ForFile(string authority, string path) => new Uri { Text = "content://" + authority + "/" + System.IO.Path.GetFileName(path), FilePath = path };
		public string Path => FilePath ?? Text;
		public static string Encode(string s) => System.Uri.EscapeDataString(s ?? "");
		public override string ToString() => Text;
	}
}

namespace Android.Net
{
	public class ConnectivityManager : Java.Lang.Object
	{
		internal bool Ended;
		public NetworkInfo ActiveNetworkInfo => Host.Settings.Connected && !Ended ? new NetworkInfo() : null;
	}

	public class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnected => Host.Settings.Connected;
	}
}

namespace Android.Provider
{
	public static class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ExtraOutput = "output";
	}
}

namespace Android.Speech
{
	public static class RecognizerIntent
	{
		public const string ActionRecognizeSpeech = "android.speech.action.RECOGNIZE_SPEECH";
		public const string ExtraResults = "android.speech.extra.RESULTS";
	}
}

namespace Android.Database
{
	public interface ICursor { }
}

namespace Android.Graphics.Fonts
{
	public class FontFamily : Java.Lang.Object { }
}

namespace Android.Text.Method
{
	public class ScrollingMovementMethod : Java.Lang.Object { }
}

namespace Android.Media
{
	public class MediaPlayer : Java.Lang.Object
	{
		string name;
		public static MediaPlayer Create(Android.Content.Context context, int resid) => new MediaPlayer { name = Host.ResourceName("Raw", resid) };
		public void Start() => Host.Emit("[sound] " + name);
	}
}

namespace Android.Animation
{
	public class ValueAnimator : Java.Lang.Object
	{
		int to;
		long duration;
		public object AnimatedValue { get; private set; }
		public event EventHandler<AnimatorUpdateEventArgs> Update;
		public static ValueAnimator OfInt(params int[] values) => new ValueAnimator { to = values[values.Length - 1], AnimatedValue = values[0] };
		public ValueAnimator SetDuration(long duration) { this.duration = duration; return this; }
		public void Start()
		{
			AnimatedValue = to;
			new Android.OS.Handler(Android.OS.Looper.MainLooper).PostDelayed(() => Update?.Invoke(this, new AnimatorUpdateEventArgs { Animation = this }), duration);
		}

		public class AnimatorUpdateEventArgs : EventArgs
		{
			public ValueAnimator Animation { get; internal set; }
		}
	}
}

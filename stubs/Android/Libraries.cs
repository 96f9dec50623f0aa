// Stand-in for the Android libraries no registry serves: AndHUD, MonkeyCache Barrel, SignaturePad, ZXing.Mobile scanner.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Util;
using Android.Widget;
using AndroidHost;

namespace AndroidHUD
{
	public class AndHUD
	{
		public static AndHUD Shared { get; } = new AndHUD();
		public void Show(Context context, string status = null, int progress = -1, Enum maskType = null, TimeSpan? timeout = null) => Host.Emit("[hud] " + status);
		public void Dismiss(Context context = null) => Host.Emit("[hud] dismissed");
	}
}

namespace MonkeyCache.FileStore
{
	public static class Barrel
	{
		public static string ApplicationId { get; set; }
	}
}

namespace SignaturePad
{
	public class SignaturePadView : RelativeLayout
	{
		readonly List<PointF> points = new List<PointF>();

		public SignaturePadView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public Android.Graphics.Color BackgroundColor { get; set; } = Android.Graphics.Color.White;
		public Android.Graphics.Color StrokeColor { get; set; } = Android.Graphics.Color.Black;
		public float StrokeWidth { get; set; } = 2;
		public bool IsBlank => points.Count == 0;
		internal override string Describe() => IsBlank ? "blank" : points.Count(p => !p.IsEmpty) + " points";
		public PointF[] Points => points.ToArray();

		public void LoadPoints(PointF[] loadedPoints) { points.Clear(); if (loadedPoints != null) points.AddRange(loadedPoints); }
		public void Clear() => points.Clear();

		internal void AddStroke(PointF[] stroke)
		{
			if (points.Count > 0) points.Add(PointF.Empty);
			points.AddRange(stroke);
		}

		public Android.Graphics.Bitmap GetImage(Android.Graphics.Color strokeColor, Android.Graphics.Color fillColor, bool shouldCrop, bool keepAspectRatio)
		{
			var strokes = Strokes();
			var all = strokes.SelectMany(s => s).ToList();
			float left = shouldCrop && all.Count > 0 ? all.Min(p => p.X) : 0, top = shouldCrop && all.Count > 0 ? all.Min(p => p.Y) : 0;
			int w = shouldCrop && all.Count > 0 ? (int)Math.Ceiling(all.Max(p => p.X) - left) + 1 : Size(LayoutParameters?.Width, all.Select(p => p.X), 600);
			int h = shouldCrop && all.Count > 0 ? (int)Math.Ceiling(all.Max(p => p.Y) - top) + 1 : Size(LayoutParameters?.Height, all.Select(p => p.Y), 300);
			var bitmap = Android.Graphics.Bitmap.CreateBitmap(w, h, Android.Graphics.Bitmap.Config.Argb8888);
			using var canvas = new Android.Graphics.Canvas(bitmap);
			canvas.DrawColor(fillColor);
			var paint = new Android.Graphics.Paint { Color = strokeColor, StrokeWidth = StrokeWidth, AntiAlias = true };
			paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
			foreach (var stroke in strokes)
				for (int i = 0; i < stroke.Count; i++)
				{
					var previous = stroke[Math.Max(0, i - 1)];
					canvas.DrawLine(previous.X - left, previous.Y - top, stroke[i].X - left, stroke[i].Y - top, paint);
				}
			return bitmap;
		}

		static int Size(int? layout, IEnumerable<float> coords, int fallback) => layout > 0 ? layout.Value : Math.Max(fallback, (int)Math.Ceiling(coords.DefaultIfEmpty(0).Max()) + 1);

		List<List<PointF>> Strokes()
		{
			var strokes = new List<List<PointF>> { new List<PointF>() };
			foreach (var p in points)
				if (p.IsEmpty) strokes.Add(new List<PointF>());
				else strokes[^1].Add(p);
			return strokes.Where(s => s.Count > 0).ToList();
		}
	}
}

namespace ZXing.Mobile
{
	public class MobileBarcodeScanner
	{
		public bool UseCustomOverlay { get; set; }
		public string TopText { get; set; }
		public string BottomText { get; set; }

		public Task<ZXing.Result> Scan()
		{
			Host.Emit("[scanner] " + TopText + " / " + BottomText);
			return Host.NextScan();
		}
	}
}

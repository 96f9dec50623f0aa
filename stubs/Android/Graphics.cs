// Stand-in for the Android host: Android.Graphics on SkiaSharp (decode, scale, rotate, draw, JPEG/PNG encode).
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
	public struct Color
	{
		readonly uint argb;
		public Color(int argb) { this.argb = (uint)argb; }
		public Color(byte r, byte g, byte b, byte a = 255) { argb = (uint)(a << 24 | r << 16 | g << 8 | b); }
		public byte A => (byte)(argb >> 24);
		public byte R => (byte)(argb >> 16);
		public byte G => (byte)(argb >> 8);
		public byte B => (byte)argb;
		public int ToArgb() => (int)argb;
		internal SKColor Sk => new SKColor(argb);
		public static Color Black => new Color(unchecked((int)0xFF000000));
		public static Color Gray => new Color(unchecked((int)0xFF888888));
		public static Color Red => new Color(unchecked((int)0xFFFF0000));
		public static Color White => new Color(unchecked((int)0xFFFFFFFF));
		public static Color Transparent => new Color(0);
		public static Color ParseColor(string colorString)
		{
			if (colorString == null || !colorString.StartsWith("#") || (colorString.Length != 7 && colorString.Length != 9))
				throw new Java.Lang.IllegalArgumentException("Unknown color");
			uint v = Convert.ToUInt32(colorString.Substring(1), 16);
			return new Color((int)(colorString.Length == 7 ? v | 0xFF000000 : v));
		}
		public static implicit operator int(Color c) => c.ToArgb();
		public override string ToString() => "#" + argb.ToString("X8");
	}

	public class Bitmap : Java.Lang.Object
	{
		internal SKBitmap Sk;
		internal Bitmap(SKBitmap sk) { Sk = sk ?? throw new ArgumentNullException(nameof(sk)); }
		public int Width => Sk.Width;
		public int Height => Sk.Height;

		public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(new SKBitmap(width, height));

		public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
		{
			var sk = m?.Sk ?? SKMatrix.Identity;
			var bounds = sk.MapRect(new SKRect(0, 0, width, height));
			var result = new SKBitmap(Math.Max(1, (int)Math.Round(bounds.Width)), Math.Max(1, (int)Math.Round(bounds.Height)));
			using (var canvas = new SKCanvas(result))
			using (var image = SKImage.FromBitmap(source.Sk))
			{
				canvas.Translate(-bounds.Left, -bounds.Top);
				canvas.Concat(in sk);
				var sampling = filter ? new SKSamplingOptions(SKFilterMode.Linear) : new SKSamplingOptions(SKFilterMode.Nearest);
				canvas.DrawImage(image, new SKRect(x, y, x + width, y + height), new SKRect(0, 0, width, height), sampling);
			}
			return new Bitmap(result);
		}

		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			using var data = Sk.Encode(format.Sk, quality);
			data.SaveTo(stream);
			return true;
		}

		public sealed class CompressFormat : Java.Lang.Object
		{
			internal SKEncodedImageFormat Sk;
			public static readonly CompressFormat Jpeg = new CompressFormat { Sk = SKEncodedImageFormat.Jpeg };
			public static readonly CompressFormat Png = new CompressFormat { Sk = SKEncodedImageFormat.Png };
		}

		public sealed class Config : Java.Lang.Object
		{
			public static readonly Config Argb8888 = new Config();
		}
	}

	public static class BitmapFactory
	{
		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds { get; set; }
			public int InSampleSize { get; set; }
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
		}

		public static Bitmap DecodeFile(string pathName, Options opts) { using var s = File.OpenRead(pathName); return DecodeStream(s, null, opts); }
		public static Bitmap DecodeStream(Stream s) => DecodeStream(s, null, null);

		public static Bitmap DecodeStream(Stream s, Rect outPadding, Options opts)
		{
			using var ms = new MemoryStream();
			s.CopyTo(ms);
			ms.Position = 0;
			using var codec = SKCodec.Create(ms);
			if (codec == null) return null;
			if (opts != null) { opts.OutWidth = codec.Info.Width; opts.OutHeight = codec.Info.Height; }
			if (opts != null && opts.InJustDecodeBounds) return null;
			var bmp = SKBitmap.Decode(codec);
			int sampleSize = opts != null && opts.InSampleSize > 1 ? opts.InSampleSize : 1;
			if (sampleSize > 1) bmp = bmp.Resize(new SKImageInfo(Math.Max(1, bmp.Width / sampleSize), Math.Max(1, bmp.Height / sampleSize)), new SKSamplingOptions(SKFilterMode.Linear));
			return new Bitmap(bmp);
		}
	}

	public class Rect : Java.Lang.Object { }

	public class RectF : Java.Lang.Object
	{
		public float Left, Top, Right, Bottom;
		public RectF() { }
		public RectF(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public float Width() => Right - Left;
		public float Height() => Bottom - Top;
		internal SKRect Sk => new SKRect(Left, Top, Right, Bottom);
	}

	public class Matrix : Java.Lang.Object
	{
		internal SKMatrix Sk = SKMatrix.Identity;
		public bool PostRotate(float degrees) { Sk = SKMatrix.Concat(SKMatrix.CreateRotationDegrees(degrees), Sk); return true; }
		public bool PostScale(float sx, float sy) { Sk = SKMatrix.Concat(SKMatrix.CreateScale(sx, sy), Sk); return true; }
		public bool PreScale(float sx, float sy) { Sk = SKMatrix.Concat(Sk, SKMatrix.CreateScale(sx, sy)); return true; }
	}

	public class Shader : Java.Lang.Object { }

	public class Paint : Java.Lang.Object
	{
		internal Style PaintStyle = Style.Fill;
		public bool AntiAlias { get; set; }
		public Color Color { get; set; } = Color.Black;
		public float StrokeWidth { get; set; }
		public float TextSize { get; set; } = 12;
		public Shader Shader { get; private set; }
		public Shader SetShader(Shader shader) => Shader = shader;
		public void SetStyle(Style style) => PaintStyle = style;
		internal SKPaint Sk => new SKPaint { IsAntialias = AntiAlias, Color = Color.Sk, StrokeWidth = StrokeWidth, Style = PaintStyle == Style.Stroke ? SKPaintStyle.Stroke : SKPaintStyle.Fill, StrokeCap = SKStrokeCap.Round };

		public sealed class Style : Java.Lang.Object
		{
			public static readonly Style Fill = new Style();
			public static readonly Style Stroke = new Style();
		}
	}

	public class Canvas : Java.Lang.Object
	{
		internal SKCanvas Sk;
		public Canvas(Bitmap bitmap) { Sk = new SKCanvas(bitmap.Sk); }
		public void DrawColor(Color color) => Sk.Clear(color.Sk);
		public void DrawArc(RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint) { using var p = paint.Sk; Sk.DrawArc(oval.Sk, startAngle, sweepAngle, useCenter, p); }
		public void DrawCircle(float cx, float cy, float radius, Paint paint) { using var p = paint.Sk; Sk.DrawCircle(cx, cy, radius, p); }
		public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) { using var p = paint.Sk; Sk.DrawLine(startX, startY, stopX, stopY, p); }
		protected override void Dispose(bool disposing) { Sk.Dispose(); }
	}

	public sealed class ImageDecoder : Java.Lang.Object
	{
		public sealed class Source : Java.Lang.Object
		{
			internal Func<Stream> Open;
		}

		public static Source CreateSource(Android.Content.ContentResolver cr, Android.Net.Uri uri) => new Source { Open = () => cr.OpenInputStream(uri) };
		public static Bitmap DecodeBitmap(Source src) { using var s = src.Open(); return UprightDecoder.Decode(s); }
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object { }

	public class ColorDrawable : Drawable
	{
		internal Color Color;
		public ColorDrawable(Color color) { Color = color; }
	}
}

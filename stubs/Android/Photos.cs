// Stand-in for the Android host: ImageDecoder's decoding, which turns the picture upright by its EXIF orientation as Android's does.
using System.IO;

namespace Android.Graphics
{
	internal static class UprightDecoder
	{
		internal static Bitmap Decode(Stream stream)
		{
			byte[] data;
			using (var ms = new MemoryStream()) { stream.CopyTo(ms); data = ms.ToArray(); }
			var bitmap = BitmapFactory.DecodeStream(new MemoryStream(data));
			if (bitmap == null) return null;
			int orientation = new AndroidX.ExifInterface.Media.ExifInterface(new MemoryStream(data)).GetAttributeInt(AndroidX.ExifInterface.Media.ExifInterface.TagOrientation, 1);
			int degrees = orientation == 6 ? 90 : orientation == 3 ? 180 : orientation == 8 ? 270 : 0;
			if (degrees == 0) return bitmap;
			var matrix = new Matrix();
			matrix.PostRotate(degrees);
			return Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
		}
	}
}

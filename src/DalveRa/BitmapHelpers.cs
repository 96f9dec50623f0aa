/*
 * Loads images from content URIs or file paths into Android bitmaps and reshapes them. On Android
 * P and later, decoding goes through ImageDecoder. On earlier versions it goes through
 * BitmapFactory. EXIF orientation is read with AndroidX ExifInterface and mapped to 90, 180 or 270
 * degrees. The thumbnail and load-and-rotate methods chain three steps: a loader, the EXIF reader,
 * and a matrix transform (ResizeAndRotate or RotateBitmap) built with Bitmap.CreateBitmap.
 * CalculateInSampleSize and ResizeScaled stand apart and are not called from inside the class.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using System;
using System.Numerics;

namespace DalveRa
{
    public static class BitmapHelpers
    {
        /// <summary>
        /// Decodes the whole image at the URI with the decoder the running API level supports. Any
        /// exception raised while opening or decoding is caught, so the method returns null instead
        /// of throwing.
        /// </summary>
        public static Bitmap GetBitmap(Android.Net.Uri imageUri)
        {
            Bitmap imageBitmap = null;
            try
            {
                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.P)
                {
                    imageBitmap = ImageDecoder.DecodeBitmap(
                   ImageDecoder.CreateSource(Application.Context.ContentResolver,
                   imageUri));
                }
                else
                {
                    using (var stream = Application.Context.ContentResolver.OpenInputStream(imageUri))
                    {
                        imageBitmap = BitmapFactory.DecodeStream(stream);
                    }
                }
            }
            catch (Exception ex)
            {
                var message = ex.Message;
            }
            return imageBitmap;
        }

        /// <summary>
        /// Uses the same split by API level as the one-argument overload, but has no try/catch, so
        /// open or decode failures reach the caller.
        /// </summary>
        public static Bitmap GetBitmap(Android.Net.Uri imageUri,
            BitmapFactory.Options options)
        {
            Bitmap imageBitmap = null;
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.P)
            {
                using (var stream = Application.Context.ContentResolver.OpenInputStream(imageUri))
                {
                    imageBitmap = BitmapFactory.DecodeStream(stream);
                }
            }
            else
            {
                imageBitmap = ImageDecoder.DecodeBitmap(
                    ImageDecoder.CreateSource(Application.Context.ContentResolver,
                    imageUri));
            }
           
            return imageBitmap;
        }

        /// <summary>
        /// Loads the full image, scales it to exactly width by height, then applies EXIF rotation.
        /// EXIF is only read below Android P; from P on, degrees stays 0 and the image is only
        /// scaled.
        /// </summary>
        public static Bitmap GetThumbnail(Android.Net.Uri imageUri, int width, int height)
        {
            var imageBitmap = GetBitmap(imageUri);
            int degrees=0;
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.P)
            {
                degrees = GetRotationFromExif(imageUri);
            }
            else
            {
                degrees = 0;
            }

            return ResizeAndRotate(imageBitmap, width, height, degrees);
        }
        /// <summary>
        /// Extension on a file path: decodes the file with LoadBitmap, reads the EXIF orientation
        /// from the same path and hands both to ResizeAndRotate.
        /// </summary>
        public static Bitmap GetThumbnail(this string FileName, int width, int height)
        {
            var imageBitmap = LoadBitmap(FileName);
            int degrees = GetRotationFromExif(FileName);
            return ResizeAndRotate(imageBitmap, width, height, degrees);
        }

        private static int GetRotationFromExif(Android.Net.Uri imageUri)
        {
            int degrees = 0;
            // The reader does not close the stream it is given, so the stream is closed here.
            using (var stream = Application.Context.ContentResolver.OpenInputStream(imageUri))
            using (var exifInterface = new AndroidX.ExifInterface.Media.ExifInterface(stream))
            {
                var orientation =exifInterface.GetAttributeInt(AndroidX.ExifInterface.Media.ExifInterface.TagOrientation, -1);
                // A missing tag yields -1, which, like every value other than 6, 3 and 8, falls
                // through the switch and leaves degrees at 0. For example, orientation 6 gives 90.
                switch (orientation)
                {
                    case 6:
                        degrees = 90;
                        break;
                    case 3:
                        degrees = 180;
                        break;
                    case 8:
                        degrees = 270;
                        break;
                }
            }

            return degrees;
        }
        /// <summary>
        /// Path-based twin of the URI overload with the same orientation-to-degrees mapping; the
        /// reader opens the file by itself, so no stream is managed here.
        /// </summary>
        private static int GetRotationFromExif(string fileName)
        {
            int degrees = 0;
            using (var exifInterface = new AndroidX.ExifInterface.Media.ExifInterface(
                fileName))
            {
                var orientation = exifInterface.GetAttributeInt(AndroidX.ExifInterface.Media.ExifInterface.TagOrientation, -1);
                switch (orientation)
                {
                    case 6:
                        degrees = 90;
                        break;
                    case 3:
                        degrees = 180;
                        break;
                    case 8:
                        degrees = 270;
                        break;
                }
            }

            return degrees;
        }


        /// <summary>
        /// Needs options.OutWidth and OutHeight to already hold the image's decoded bounds. When
        /// either side exceeds the request, it divides the shorter side by its requested size. For
        /// example, 4000x3000 with 800x600 requested gives 3000/600 = 5. The cast truncates, so
        /// 2000x1500 for 800x600 gives 2.5 and returns 2; an image within both limits returns 1.
        /// </summary>
        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {                    
            // Calcola il rapporto in larghezza e in altezza tra le misure decodificate e quelle richieste
            double inSampleSize = 1;

            float height = options.OutHeight;
            float width = options.OutWidth;

            if (height > reqHeight || width > reqWidth)
            {
                inSampleSize = width > height? height / reqHeight: width / reqWidth;
            }

            return (int)inSampleSize;
        }
        /// <summary>
        /// InJustDecodeBounds false means pixels are decoded, not only the bounds; the file is
        /// decoded at full size with no subsampling or rotation.
        /// </summary>
        public static Bitmap LoadBitmap(this string fileName)
        {
            var options = new BitmapFactory.Options
            {
                InJustDecodeBounds = false
            };
            return BitmapFactory.DecodeFile(fileName, options);
        }

        public static Bitmap LoadAndRotateBitmap(Android.Net.Uri imageUri)
        {
            Bitmap img;
            var options = new BitmapFactory.Options
            {
                InJustDecodeBounds = false
            };
            // The decode stream is closed before GetRotationFromExif runs, and that method opens
            // its own stream on the same URI to read the orientation.
            using (var stream = Application.Context.ContentResolver.OpenInputStream(imageUri))
            {
                img = BitmapFactory.DecodeStream(stream, null, options);
            }
            // rotate it if necessary
            int degrees = GetRotationFromExif(imageUri);
            // A zero angle returns the decoded bitmap itself; any other angle returns the output
            // of RotateBitmap.
            return degrees == 0 ? img : RotateBitmap(img, degrees);
        }

        /// <summary>
        /// File-path twin of the URI version, with the same rule that only a nonzero EXIF angle
        /// triggers RotateBitmap.
        /// </summary>
        public static Bitmap LoadAndRotateBitmap(this string fileName)
        {
            Bitmap img;
            var options = new BitmapFactory.Options
            {
                InJustDecodeBounds = false
            };
            img = BitmapFactory.DecodeFile(fileName, options);
            // rotate it if necessary
            int degrees = GetRotationFromExif(fileName);
            return degrees == 0 ? img : RotateBitmap(img, degrees);
        }


        /// <summary>
        /// Rotates the whole source through a matrix; the final true turns on bilinear filtering,
        /// which smooths angles that are not multiples of 90.
        /// </summary>
        public static Bitmap RotateBitmap(Bitmap src, float degrees)
        {
            var matrix = new Android.Graphics.Matrix();
            matrix.PostRotate(degrees);
            return Bitmap.CreateBitmap(src, 0, 0, src.Width, src.Height, matrix, true);
        }




        public static Bitmap ResizeAndRotate(Bitmap image, int width, int height, int GradiRotazione)
        {
            float scaleWidth;
            float scaleHeight;
            Android.Graphics.Matrix matrix = new Android.Graphics.Matrix();

            scaleWidth = (float)width / image.Width;
            scaleHeight = (float)height / image.Height;

            // Set rotation parameter
            matrix.PostRotate(GradiRotazione);
            // PreScale puts the scale before the rotation already in the matrix, so pixels are
            // scaled first and rotated second. For example, a 4000x3000 image with width 200,
            // height 150 and 90 degrees scales by 0.05 on both axes to 200x150 and comes out
            // 150x200.
            matrix.PreScale(scaleWidth, scaleHeight);

            // Recreate the new Bitmap
            return Bitmap.CreateBitmap(image, 0, 0, image.Width, image.Height, matrix, true);
        }

        /// <summary>
        /// Takes the height before the width. Each axis gets its own factor, so aspect ratio is not
        /// kept. For example, a 100x50 bitmap with newHeight 25 and newWidth 200 gets scaleWidth 2
        /// and scaleHeight 0.5 and comes out 200x25. The false argument turns filtering off.
        /// </summary>
        public static Bitmap ResizeScaled(Bitmap bm, int newHeight, int newWidth)
        {

            int width = bm.Width;
            int height = bm.Height;
          

            Android.Graphics.Matrix matrix = new Android.Graphics.Matrix();
            var scaleHeight = (float)newHeight / height;
            var scaleWidth = (float)newWidth / width;
           
            // Resize the bit map
            matrix.PostScale(scaleWidth, scaleHeight);

            // Create a new bitmap and return it
            return Bitmap.CreateBitmap(bm, 0, 0, width, height, matrix, false);

        }


        
    }
}

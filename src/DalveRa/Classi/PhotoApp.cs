/*
 * Holds one shared file, directory and bitmap in static fields, visible to all code and null until
 * assigned.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Java.IO;
using Android.Net;
using Java.Util;
using Android.Content.PM;
using Android.Locations;

namespace DalveRa.Classi
{
    public static class PhotoApp
    {
        public static File _file;
        public static File _dir;
        public static Bitmap bitmap;
    }
}

/*
 * Bundles a key, a thumbnail Bitmap, two strings and an Android Uri; copying it shares the Bitmap
 * and Uri objects.
 */
using Android.Graphics;
using Android.Net;

namespace DalveRa.Structs
{
    public struct Immagine
    {
        public string Key;
        public Bitmap BmpThumbNail;
        public string FileReferenceType;
        public string FilePath;
        public Uri FileUri;
    }
}

using System;
using System.Collections.Generic;
using Android.Graphics;
using DalveRa.Structs;

static partial class Dialogs
{
	/// <summary>
	/// The pictures of the list as Base64 JPEGs, one after the other with the separator between;
	/// a picture whose file cannot be read is left out.
	/// </summary>
	public static string JoinImages(List<Immagine> images, string separator)
	{
		List<string> parts = new List<string>();
		foreach (Immagine image in images)
		{
			Bitmap bitmap = LoadImage(image);
			if (bitmap != null) parts.Add(Convert.ToBase64String(CompressJpeg(bitmap)));
		}
		return string.Join(separator, parts);
	}
}

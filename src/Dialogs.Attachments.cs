using System;
using System.Collections.Generic;
using System.IO;
using Android.Graphics;
using DalveRa;
using DalveRa.Classi;
using DalveRa.Structs;

static partial class Dialogs
{
	/// <summary>
	/// The signature (when signed) and the two image lists as one nested record list: one row per
	/// picture with its kind (0 signature, 1 first list, 2 second list), its name and its JPEG.
	/// </summary>
	public static byte[] PackAttachments(bool signed, Bitmap signature, List<Immagine> first, List<Immagine> second)
	{
		var rows = new RecordWriter();
		rows.Declare("Tipo", RecordWriter.FieldKind.Int16);
		rows.Declare("Nome", RecordWriter.FieldKind.String);
		rows.Declare("Immagine", RecordWriter.FieldKind.Bytes);
		if (signed && signature != null) PackAttachment(rows, 0, "", signature);
		foreach (Immagine image in first) PackAttachment(rows, 1, image.Key, LoadImage(image));
		foreach (Immagine image in second) PackAttachment(rows, 2, image.Key, LoadImage(image));
		return rows.Serialize();
	}

	/// <summary>
	/// PackAttachments as text, for the requests that carry it in a text field.
	/// </summary>
	public static string PackAttachmentsText(bool signed, Bitmap signature, List<Immagine> first, List<Immagine> second)
	{
		return Convert.ToBase64String(PackAttachments(signed, signature, first, second));
	}

	public static byte[] CompressJpeg(Bitmap image)
	{
		using (MemoryStream ms = new MemoryStream())
		{
			image.Compress(Bitmap.CompressFormat.Jpeg, 70, ms);
			return ms.ToArray();
		}
	}

	private static void PackAttachment(RecordWriter rows, short kind, string name, Bitmap image)
	{
		if (image == null) return;
		rows.ClearValues();
		rows.SetInt16("Tipo", kind);
		rows.SetText("Nome", name ?? "");
		rows.SetBytes("Immagine", CompressJpeg(image));
		rows.Pack();
	}

	/// <summary>
	/// The picture upright, from its FileUri when it has one, else from its FilePath when that file
	/// exists, whatever its reference type; null when that file does not exist.
	/// </summary>
	private static Bitmap LoadImage(Immagine image)
	{
		if (image.FileUri != null) return BitmapHelpers.LoadAndRotateBitmap(image.FileUri);
		if (FileRW.Exists(image.FilePath)) return BitmapHelpers.LoadAndRotateBitmap(image.FilePath);
		return null;
	}
}

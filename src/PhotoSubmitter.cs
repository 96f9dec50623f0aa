using Android.App;
using Android.Graphics;
using Android.Locations;
using DalveRa.Classi;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// Sends a record with an optional JPEG, or queues it as a file when the device is offline.
/// </summary>
class PhotoSubmitter
{
    public bool SubmitPhoto(Activity activity, short listino, String matricola, String targa, string operatore, System.Drawing.PointF[] vettoreFirma, Bitmap immagine, List<DalveRa.Structs.Immagine> listaImmagini)
    {
        byte[] b = new byte[0];

        // The bitmap is compressed only when the signature vector has points; otherwise an empty
        // byte array is sent. A null vector throws here.
        if (vettoreFirma.Length != 0)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Quality 70 on the 0–100 JPEG scale.
                immagine.Compress(Bitmap.CompressFormat.Jpeg, 70, ms);
                b = ms.ToArray();
            }
        }

        RecordWriter f = new RecordWriter();
        f.DeclareText(StringResolver.Get(43514), StringResolver.Get(43162));
        f.DeclareInt32(StringResolver.Get(43458), SessionState.Index);
        f.DeclareInt16(StringResolver.Get(43199), SessionState.Offset);
        f.DeclareInt32(StringResolver.Get(43254), SessionState.Code);
        f.DeclareDateTime(StringResolver.Get(43191), DateTime.Now);
        f.DeclareText(StringResolver.Get(43479), SessionState.Revision);
        f.DeclareInt16(StringResolver.Get(43482), listino);
        f.DeclareText(StringResolver.Get(43150), matricola);
        f.DeclareText(StringResolver.Get(43205), targa);
        f.DeclareDecimal(StringResolver.Get(43140), SessionState.Price);
        f.DeclareDecimal(StringResolver.Get(43258), SessionState.Total);
        f.DeclareBytes(StringResolver.Get(43579), b);
        f.DeclareText(StringResolver.Get(43245), operatore);
        f.DeclareText(StringResolver.Get(43038), Dialogs.JoinImages(listaImmagini, StringResolver.Get(43031)));

        // Offline, the packet is written with ToFlagBytes(true) to a GUID-named file. Online, it
        // is sent using Serialize().
        if (Dialogs.CheckConnection(activity) == false)
        {
            byte[] data;
            Guid guid = System.Guid.NewGuid();
            data = f.ToFlagBytes(true);

            if (!FileRW.WriteAllBytes(guid.ToString() + StringResolver.Get(43020), data))
                return false;

        }
        else
        {
            byte[] risposta = new byte[0];

            if (!Dialogs.SendReceiveData(f.Serialize(), ref risposta))
                return false;
        }

        // Reached only after the packet was saved or sent. On either failure the method returns
        // first, so the image files stay.
        FileRW.Delete(listaImmagini);

        return true;
    }
}

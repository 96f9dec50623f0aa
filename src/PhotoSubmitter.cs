/*
 * Builds a record from the session identifiers, current time, revision, location, the caller's
 * listino, matricola, targa and operatore values, a JPEG of the given bitmap and a joined list of
 * images. Without a connection it saves the record to a uniquely named file; with one it sends it.
 * After either path succeeds, the images in listaImmagini are deleted through FileRW. On failure
 * they are kept and false is returned.
 */
using Android.App;
using Android.Graphics;
using Android.Locations;
using DalveRa.Classi;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

class PhotoSubmitter
{
    public bool SubmitPhoto(Activity activity, short listino, String matricola, String targa, string operatore, System.Drawing.PointF[] vettoreFirma, Bitmap immagine, List<DalveRa.Structs.Immagine> listaImmagini)
    {
        byte[] imageBytes = new byte[0];

        // The bitmap is encoded only when vettoreFirma has points. Otherwise an empty byte array
        // is sent in its place. JPEG quality 70 trades some detail for a smaller payload.
        if (vettoreFirma.Length != 0)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                immagine.Compress(Bitmap.CompressFormat.Jpeg, 70, ms);
                imageBytes = ms.ToArray();
            }
        }

        RecordWriter writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(43514), StringResolver.Get(43162));
        writer.DeclareInt32(StringResolver.Get(43458), SessionState.Index);
        writer.DeclareInt16(StringResolver.Get(43199), SessionState.Offset);
        writer.DeclareInt32(StringResolver.Get(43254), SessionState.Code);
        writer.DeclareDateTime(StringResolver.Get(43191), DateTime.Now);
        writer.DeclareText(StringResolver.Get(43479), SessionState.Revision);
        writer.DeclareInt16(StringResolver.Get(43482), listino);
        writer.DeclareText(StringResolver.Get(43150), matricola);
        writer.DeclareText(StringResolver.Get(43205), targa);
        writer.DeclareDecimal(StringResolver.Get(43140), SessionState.Latitude);
        writer.DeclareDecimal(StringResolver.Get(43258), SessionState.Longitude);
        writer.DeclareBytes(StringResolver.Get(43579), imageBytes);
        writer.DeclareText(StringResolver.Get(43245), operatore);
        writer.DeclareText(StringResolver.Get(43038), Dialogs.JoinImages(listaImmagini, StringResolver.Get(43031)));

        // The offline path writes ToFlagBytes(true) output, while the online path sends
        // Serialize() output.
        if (Dialogs.CheckConnection(activity) == false)
        {
            // Guid.NewGuid gives each saved record its own name, so records already queued are not
            // overwritten.
            if (!FileRW.WriteAllBytes(Guid.NewGuid().ToString() + StringResolver.Get(43020), writer.ToFlagBytes(true)))
                return false;

        }
        else
        {
            byte[] risposta = new byte[0];

            if (!Dialogs.SendReceiveData(writer.Serialize(), ref risposta))
                return false;
        }

        // Reached only after the record was sent or saved, so images are not deleted for a record
        // that went nowhere.
        FileRW.Delete(listaImmagini);

        return true;
    }
}

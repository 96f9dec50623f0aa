/*
 * Submits a completed delivery for an order. It spreads the package list into fixed slots, packs
 * the codes into a nested record set, and adds amounts, texts, position, local time and
 * attachments to one request. With a connection the request is sent at once; without one it is
 * written to a uniquely named file. Only after one of these paths succeeds are the photo and
 * document files deleted and the order closed, saved and refreshed through AppFlow.
 */
using System;
using System.Collections.Generic;
using Android.App;
using DalveRa.Classi;
using DalveRa.Structs;

internal class DeliverySubmitter
{
    public bool SubmitDelivery(Activity activity, short orderId, string firstText, string secondText, string thirdText,
        decimal firstAmount, decimal secondAmount, decimal thirdAmount, bool signed, string note,
        System.Drawing.PointF[] signaturePoints, Android.Graphics.Bitmap signature, List<Immagine> photos,
        List<Immagine> documents, List<ImballaggioSupporto> packages, List<string> codes, int count, string reference)
    {
        // Up to four delivered and four returned packages are sent as separate fields.
        string[] deliveredCode = { "", "", "", "" };
        // Unfilled slots keep "" for text and 0 for quantities, so fewer than four packages still
        // produce every field.
        string[] deliveredStatus = { "", "", "", "" };
        short[] deliveredQuantity = new short[4];
        string[] returnedCode = { "", "", "", "" };
        string[] returnedStatus = { "", "", "", "" };
        short[] returnedQuantity = new short[4];
        string[] returnedVoucher = { "", "", "", "" };
        // These counters keep growing past four, but only indices 0 to 3 are written. With six
        // delivered packages, the fifth and sixth are counted but dropped.
        int delivered = 0;
        int returned = 0;

        foreach (var package in packages)
        {
            // A package whose ConsegnatiRitirati equals this resolved string goes into the
            // delivered slots. Any other value goes into the returned slots.
            if (package.ConsegnatiRitirati == StringResolver.Get(45866))
            {
                delivered++;
                if (delivered <= 4)
                {
                    deliveredCode[delivered - 1] = package.Codice;
                    deliveredStatus[delivered - 1] = package.Stato;
                    deliveredQuantity[delivered - 1] = package.Quantita;
                }
                continue;
            }

            // Returned packages also carry their Buono value, which delivered packages do not
            // send.
            returned++;
            if (returned <= 4)
            {
                returnedCode[returned - 1] = package.Codice;
                returnedStatus[returned - 1] = package.Stato;
                returnedQuantity[returned - 1] = package.Quantita;
                returnedVoucher[returned - 1] = package.Buono;
            }
        }

        // Each code becomes one row: values are cleared, the single string column is set, and Pack
        // appends the row. An empty codes list gives a set with the column declared and no rows.
        var codeList = new RecordWriter();
        codeList.Declare(StringResolver.Get(45928), RecordWriter.FieldKind.String);
        foreach (var code in codes)
        {
            codeList.ClearValues();
            codeList.SetText(StringResolver.Get(45928), code);
            codeList.Pack();
        }

        var writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(47689), StringResolver.Get(47681));
        writer.DeclareText(StringResolver.Get(47511), SessionState.Index);
        writer.DeclareText(StringResolver.Get(47522), SessionState.Offset);
        writer.DeclareText(StringResolver.Get(47431), SessionState.Code);
        writer.DeclareInt16(StringResolver.Get(47124), SessionState.Revision);
        writer.DeclareInt16(StringResolver.Get(47170), orderId);
        writer.DeclareDecimal(StringResolver.Get(45920), SessionState.Latitude);
        writer.DeclareDecimal(StringResolver.Get(45723), SessionState.Longitude);
        writer.DeclareDateTime(StringResolver.Get(45719), DateTime.Now);
        writer.DeclareText(StringResolver.Get(47231), firstText);
        writer.DeclareText(StringResolver.Get(47200), secondText);
        writer.DeclareText(StringResolver.Get(48868), thirdText);
        writer.DeclareDecimal(StringResolver.Get(49584), firstAmount);
        writer.DeclareDecimal(StringResolver.Get(49573), thirdAmount);
        writer.DeclareDecimal(StringResolver.Get(49603), secondAmount);
        writer.DeclareText(StringResolver.Get(48185), note);
        writer.DeclareText(StringResolver.Get(48178), reference);
        writer.DeclareInt32(StringResolver.Get(48175), count);
        writer.DeclareText(StringResolver.Get(49632), deliveredCode[0]);
        writer.DeclareText(StringResolver.Get(49498), deliveredStatus[0]);
        writer.DeclareInt16(StringResolver.Get(49478), deliveredQuantity[0]);
        writer.DeclareText(StringResolver.Get(45200), deliveredCode[1]);
        writer.DeclareText(StringResolver.Get(45245), deliveredStatus[1]);
        writer.DeclareInt16(StringResolver.Get(45059), deliveredQuantity[1]);
        writer.DeclareText(StringResolver.Get(49933), deliveredCode[2]);
        writer.DeclareText(StringResolver.Get(49962), deliveredStatus[2]);
        writer.DeclareInt16(StringResolver.Get(50006), deliveredQuantity[2]);
        writer.DeclareText(StringResolver.Get(48735), deliveredCode[3]);
        writer.DeclareText(StringResolver.Get(48764), deliveredStatus[3]);
        writer.DeclareInt16(StringResolver.Get(48519), deliveredQuantity[3]);
        writer.DeclareText(StringResolver.Get(48433), returnedCode[0]);
        writer.DeclareText(StringResolver.Get(48464), returnedStatus[0]);
        writer.DeclareInt16(StringResolver.Get(48510), returnedQuantity[0]);
        writer.DeclareText(StringResolver.Get(48208), returnedVoucher[0]);
        writer.DeclareText(StringResolver.Get(50104), returnedCode[1]);
        writer.DeclareText(StringResolver.Get(50159), returnedStatus[1]);
        writer.DeclareInt16(StringResolver.Get(49724), returnedQuantity[1]);
        writer.DeclareText(StringResolver.Get(49757), returnedVoucher[1]);
        writer.DeclareText(StringResolver.Get(49561), returnedCode[2]);
        writer.DeclareText(StringResolver.Get(45696), returnedStatus[2]);
        writer.DeclareInt16(StringResolver.Get(45742), returnedQuantity[2]);
        writer.DeclareText(StringResolver.Get(45426), returnedVoucher[2]);
        writer.DeclareText(StringResolver.Get(45090), returnedCode[3]);
        writer.DeclareText(StringResolver.Get(45121), returnedStatus[3]);
        writer.DeclareInt16(StringResolver.Get(45167), returnedQuantity[3]);
        writer.DeclareText(StringResolver.Get(48550), returnedVoucher[3]);
        // The signed flag, signature bitmap, photos and documents are combined by
        // Dialogs.PackAttachments into one byte field.
        writer.DeclareBytes(StringResolver.Get(48580), Dialogs.PackAttachments(signed, signature, photos, documents));
        // The code set is embedded in its ToFlagBytes(true) form, so it travels as nested bytes
        // inside the main request.
        writer.DeclareBytes(StringResolver.Get(48624), codeList.ToFlagBytes(true));

        if (Dialogs.CheckConnection(activity))
        {
            var reply = new byte[0];
            // The reply content is not read. A failed exchange returns false before any files are
            // deleted or the order is closed.
            if (!Dialogs.SendReceiveData(writer.Serialize(), ref reply)) return false;
        }
        else
        {
            // Without a connection the request is stored to be sent later.
            Guid id = Guid.NewGuid();
            // The new Guid gives each stored file a unique name, so several offline submissions do
            // not overwrite each other. A failed write returns false and keeps the photos and
            // documents.
            if (!FileRW.WriteAllBytes(string.Concat(id.ToString(), StringResolver.Get(49509)), writer.ToFlagBytes(true))) return false;
        }

        // Attachments are removed only after the request has been sent or stored, so nothing is
        // lost when either step fails.
        FileRW.Delete(photos);
        FileRW.Delete(documents);
        // The order is closed locally in both paths, including when the request is only waiting in
        // a file.
        AppFlow.Close(orderId);
        AppFlow.Save();
        AppFlow.Refresh();
        return true;
    }
}

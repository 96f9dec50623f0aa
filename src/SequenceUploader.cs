/*
 * Sends a list of sequence rows to the server as a nested record. Each row's Id and RitiroConsegna
 * fill an inner table, and that table's serialized bytes become one field of the outer request,
 * alongside the session identifiers and revision. The reply is ignored beyond whether the exchange
 * succeeded.
 */
using Android.App;
using System.Collections.Generic;
using System.Linq;

class SequenceUploader
{

    public bool UploadSequence(List<DalveRa.Structs.DettaglioSequenza> righe)
    {
        RecordWriter rows = new RecordWriter();

        // The two columns are declared once, before the loop. For each item, the previous values
        // are cleared, both columns are set, and Pack stores the result as one row.
        rows.Declare(StringResolver.Get(51568), RecordWriter.FieldKind.Int16);
        rows.Declare(StringResolver.Get(51567), RecordWriter.FieldKind.String);
        foreach (DalveRa.Structs.DettaglioSequenza item in righe)
        {
            rows.ClearValues();
            rows.SetInt16(StringResolver.Get(51568), item.Id);
            rows.SetText(StringResolver.Get(51567), item.RitiroConsegna);
            rows.Pack();
        }

        RecordWriter writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(51359), StringResolver.Get(51351));
        writer.DeclareInt32(StringResolver.Get(51437), SessionState.Index);
        writer.DeclareInt16(StringResolver.Get(53244), SessionState.Offset);
        writer.DeclareInt32(StringResolver.Get(53219), SessionState.Code);
        writer.DeclareText(StringResolver.Get(53039), SessionState.Revision);
        // The inner writer is serialized only after every row has been packed, so all rows go out
        // in one field.
        writer.DeclareBytes(StringResolver.Get(53082), rows.Serialize());

        byte[] reply = new byte[0];
        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply))
            return false;

        return true;
    }
}

using Android.App;
using System.Collections.Generic;
using System.Linq;

class SequenceUploader
{

    /// <summary>
    /// Packs the rows into an inner table and sends it as one bytes field of the outer packet.
    /// </summary>
    public bool UploadSequence(List<DalveRa.Structs.DettaglioSequenza> righe)
    {
        RecordWriter fw = new RecordWriter();

        // The columns are declared once. Each row then clears the values, sets both columns and is
        // packed. An empty list gives a table with no rows.
        fw.Declare(StringResolver.Get(51568), RecordWriter.FieldKind.Int16);
        fw.Declare(StringResolver.Get(51567), RecordWriter.FieldKind.String);
        foreach (DalveRa.Structs.DettaglioSequenza item in righe)
        {
            fw.ClearValues();
            fw.SetInt16(StringResolver.Get(51568), item.Id);
            fw.SetText(StringResolver.Get(51567), item.RitiroConsegna);
            fw.Pack();
        }

        RecordWriter f = new RecordWriter();
        f.DeclareText(StringResolver.Get(51359), StringResolver.Get(51351));
        f.DeclareInt32(StringResolver.Get(51437), SessionState.Index);
        f.DeclareInt16(StringResolver.Get(53244), SessionState.Offset);
        f.DeclareInt32(StringResolver.Get(53219), SessionState.Code);
        f.DeclareText(StringResolver.Get(53039), SessionState.Revision);
        f.DeclareBytes(StringResolver.Get(53082), fw.Serialize());

        byte[] d = new byte[0];
        // The reply content is ignored, so true means only that the exchange succeeded.
        if (!Dialogs.SendReceiveData(f.ToFlagBytes(true), ref d))
            return false;

        return true;
    }
}

/*
 * Packs the caller's code together with the session identifiers, current local time, location and
 * revision into a record. It writes that record to a new, uniquely named file rather than sending
 * it. The result is whatever FileRW.WriteAllBytes returns.
 */
using Android.App;
using DalveRa.Classi;
using System;
using System.Linq;

class DataExporter
{
    public bool ExportData(Activity activity, String Codice)
    {
        RecordWriter writer = new RecordWriter();

        writer.DeclareText(StringResolver.Get(45819), StringResolver.Get(45273));
        writer.DeclareInt32(StringResolver.Get(43135), SessionState.Index);
        writer.DeclareInt16(StringResolver.Get(43127), SessionState.Offset);
        writer.DeclareInt32(StringResolver.Get(43072), SessionState.Code);
        writer.DeclareText(StringResolver.Get(44954), Codice);
        writer.DeclareDateTime(StringResolver.Get(45762), DateTime.Now);
        writer.DeclareDecimal(StringResolver.Get(43119), SessionState.Latitude);
        writer.DeclareDecimal(StringResolver.Get(45073), SessionState.Longitude);
        writer.DeclareText(StringResolver.Get(45775), SessionState.Revision);

        // A fresh Guid on each call gives every export its own file, so earlier exports are not
        // overwritten.
        return FileRW.WriteAllBytes(Guid.NewGuid().ToString() + StringResolver.Get(45069), writer.ToFlagBytes(true));

    }
}

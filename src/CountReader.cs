/*
 * Asks the server for a count, passing the session identifiers and level, and stores it for the
 * Count property. QueryCount returns false only when the exchange fails. An empty reply leaves the
 * previous count in place.
 */
using Android.App;
using System;
using System.Linq;

class CountReader
{
    private int conteggio;

    public bool QueryCount()
    {
        RecordWriter writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(48982), StringResolver.Get(48974));
        writer.DeclareInt32(StringResolver.Get(48820), SessionState.Index);
        writer.DeclareInt16(StringResolver.Get(48812), SessionState.Offset);
        writer.DeclareInt32(StringResolver.Get(48804), SessionState.Code);
        writer.DeclareInt32(StringResolver.Get(48859), SessionState.Level);

        byte[] reply = new byte[0];
        if (!Dialogs.SendReceiveData(writer.Serialize(), ref reply))
            return false;

        if (reply.Length != 0)
        {
            RecordSetReader reader = new RecordSetReader(reply);

            // Each row overwrites the count, so only the last row's value is kept.
            while (reader.MoveNext())
            {
                conteggio = reader.GetInt32(StringResolver.Get(48851));
            }
        }

        return true;
    }

    public int Count
    {
        get { return conteggio; }
    }
}

/*
 * Sends a request to the server built from the session's index, offset and code plus the caller's
 * three values, then keeps the id, name and total from the reply for the read-only properties.
 * SubmitRecord must return true before the properties mean anything. Until then they hold 0, 0 and
 * an empty string.
 */
using Android.App;
using System;
using System.Linq;

internal class AccountInfoReader
{
    private int id;
    private int totale;
    private string nome = "";

    /// <summary>
    /// Returns false only when the exchange fails. An empty reply still returns true and leaves any
    /// earlier values untouched.
    /// </summary>
    public bool SubmitRecord(short trasportatore, string model, int timestamp)
    {
        RecordWriter writer = new RecordWriter();

        writer.DeclareText(StringResolver.Get(47268), StringResolver.Get(47324));
        writer.DeclareInt32(StringResolver.Get(49067), SessionState.Index);
        writer.DeclareInt16(StringResolver.Get(49100), SessionState.Offset);
        writer.DeclareInt32(StringResolver.Get(49092), SessionState.Code);
        writer.DeclareInt16(StringResolver.Get(49147), trasportatore);
        writer.DeclareText(StringResolver.Get(49136), model);
        writer.DeclareInt32(StringResolver.Get(49128), timestamp);

        byte[] reply = new byte[0];
        if (!Dialogs.SendReceiveData(writer.Serialize(), ref reply))
            return false;

        if (reply.Length != 0)
        {
            RecordSetReader reader = new RecordSetReader(reply);

            // Each row overwrites all three fields, so with several rows only the last row's
            // values remain.
            while (reader.MoveNext())
            {
                id = reader.GetInt32(StringResolver.Get(48933));
                nome = reader.GetText(StringResolver.Get(48984));
                totale = reader.GetInt32(StringResolver.Get(48990));
            }
        }

        return true;
    }

    public int Id
    {
        get { return id; }
    }
    public int Total
    {
        get { return totale; }
    }
    public string Name
    {
        get { return nome; }
    }
}

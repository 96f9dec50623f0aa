/*
 * Fetches the data for one id from the server and keeps its category, description, quantity, code
 * and amount for the read-only properties. LoadRecords returns false when the exchange fails or
 * the reply is empty. In both cases the previously loaded values stay as they were.
 */
using Android.App;
using Android.Graphics;
using System;
using System.Linq;

class RecordReader
{
    private short categoria;
    private int quantita;
    private int importo;
    private string codice = "";
    private string descrizione = "";

    public bool LoadRecords(int id)
    {
        RecordWriter writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(43634), StringResolver.Get(43410));
        writer.DeclareInt32(StringResolver.Get(43488), SessionState.Index);
        writer.DeclareInt16(StringResolver.Get(43311), SessionState.Offset);
        writer.DeclareInt32(StringResolver.Get(43303), SessionState.Code);
        // The caller's id is sent as an Int32 alongside the session's index, offset and code.
        writer.DeclareInt32(StringResolver.Get(43358), id);

        byte[] reply = new byte[0];
        if (!Dialogs.SendReceiveData(writer.Serialize(), ref reply))
            return false;
        if (reply.Length == 0)
            return false;

        RecordSetReader reader = new RecordSetReader(reply);

        // With several rows, each one overwrites all five fields, leaving only the last row's
        // values. A reply with no rows returns true and changes nothing.
        while (reader.MoveNext())
        {
            categoria = reader.GetInt16(StringResolver.Get(43345));
            descrizione = reader.GetText(StringResolver.Get(43350));
            quantita = reader.GetInt32(StringResolver.Get(44281));
            codice = reader.GetText(StringResolver.Get(44212));
            importo = reader.GetInt32(StringResolver.Get(44256));
        }

        return true;
    }

    public string Code
    {
        get { return codice; }
    }
    public short Category
    {
        get { return categoria; }
    }
    public string Description
    {
        get { return descrizione; }
    }
    public int Quantity
    {
        get { return quantita; }
    }
    public int Amount
    {
        get { return importo; }
    }
}

using Android.App;
using Android.Graphics;
using System;
using System.Linq;

/// <summary>
/// Loads one record by id and keeps its fields for the properties below.
/// </summary>
class RecordReader
{
    private short categoria;
    private int quantita;
    private int importo;
    private string codice = "";
    private string descrizione = "";

    public bool LoadRecords(int id)
    {
        RecordWriter f = new RecordWriter();
        f.DeclareText(StringResolver.Get(43634), StringResolver.Get(43410));
        f.DeclareInt32(StringResolver.Get(43488), SessionState.Index);
        f.DeclareInt16(StringResolver.Get(43311), SessionState.Offset);
        f.DeclareInt32(StringResolver.Get(43303), SessionState.Code);
        f.DeclareInt32(StringResolver.Get(43358), id);

        byte[] d = new byte[0];
        if (!Dialogs.SendReceiveData(f.Serialize(), ref d))
            return false;
        // Unlike several other readers here, an empty reply counts as failure.
        if (d.Length == 0)
            return false;

        RecordReader2 pd = new RecordReader2(d);

        // Each row overwrites every field, so the last row wins.
        while (pd.MoveNext())
        {
            categoria = pd.GetInt16(StringResolver.Get(43345));
            descrizione = pd.GetText(StringResolver.Get(43350));
            quantita = pd.GetInt32(StringResolver.Get(44281));
            codice = pd.GetText(StringResolver.Get(44212));
            importo = pd.GetInt32(StringResolver.Get(44256));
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

using Android.App;
using DalveRa.Classi;
using System;
using System.Linq;

/// <summary>
/// Reads an amount for SessionState.Theme.
/// </summary>
class AmountReader
{
    private int importo;
    public bool LoadAmount()
    {
        RecordWriter f = new RecordWriter();
        f.DeclareText(StringResolver.Get(43070), StringResolver.Get(43062));
        f.DeclareInt32(StringResolver.Get(43079), SessionState.Index);
        f.DeclareInt16(StringResolver.Get(44947), SessionState.Offset);
        f.DeclareInt32(StringResolver.Get(44939), SessionState.Code);
        f.DeclareInt32(StringResolver.Get(44964), SessionState.Theme);

        byte[] d = new byte[0];
        if (!Dialogs.SendReceiveData(f.ToFlagBytes(true), ref d))
            return false;

        // An empty reply leaves Amount unchanged and still returns true.
        if (d.Length != 0)
        {
            RecordReader2 pd = new RecordReader2(d);

            while (pd.MoveNext())
            {
                // The amount arrives as text and is converted with ToInt. When there are several
                // rows, the last one wins.
                this.importo = pd.GetText(StringResolver.Get(45046)).ToInt();
            }
        }

        return true;
    }

    public int Amount
    {
        get { return importo; }
    }
}

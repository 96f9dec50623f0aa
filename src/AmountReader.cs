/*
 * Asks the server for an amount using the session identifiers and theme, and stores it for the
 * Amount property. LoadAmount returns false only when the exchange fails. An empty reply leaves
 * the previous amount in place.
 */
using Android.App;
using DalveRa.Classi;
using System;
using System.Linq;

class AmountReader
{
    private int importo;
    public bool LoadAmount()
    {
        RecordWriter writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(43070), StringResolver.Get(43062));
        writer.DeclareInt32(StringResolver.Get(43079), SessionState.Index);
        writer.DeclareInt16(StringResolver.Get(44947), SessionState.Offset);
        writer.DeclareInt32(StringResolver.Get(44939), SessionState.Code);
        writer.DeclareInt32(StringResolver.Get(44964), SessionState.Theme);

        byte[] reply = new byte[0];
        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply))
            return false;

        if (reply.Length != 0)
        {
            RecordSetReader reader = new RecordSetReader(reply);

            while (reader.MoveNext())
            {
                // The value arrives as text and is turned into an int through the ToInt extension.
                // With several rows, the last one wins.
                this.importo = reader.GetText(StringResolver.Get(45046)).ToInt();
            }
        }

        return true;
    }

    public int Amount
    {
        get { return importo; }
    }
}

using Android.App;
using System;
using System.Linq;

/// <summary>
/// Sends a record and keeps the id, name and total from the reply.
/// </summary>
internal class AccountInfoReader
{
    private int id;
    private int totale;
    private string nome = "";

    public bool SubmitRecord(short trasportatore, string model, int timestamp)
    {
        RecordWriter fw = new RecordWriter();

        fw.DeclareText(StringResolver.Get(47268), StringResolver.Get(47324));
        fw.DeclareInt32(StringResolver.Get(49067), SessionState.Index);
        fw.DeclareInt16(StringResolver.Get(49100), SessionState.Offset);
        fw.DeclareInt32(StringResolver.Get(49092), SessionState.Code);
        fw.DeclareInt16(StringResolver.Get(49147), trasportatore);
        fw.DeclareText(StringResolver.Get(49136), model);
        fw.DeclareInt32(StringResolver.Get(49128), timestamp);

        byte[] d = new byte[0];
        // Sent with Serialize() rather than ToFlagBytes(true).
        if (!Dialogs.SendReceiveData(fw.Serialize(), ref d))
            return false;

        // With an empty reply the fields keep their earlier values: zero and "" on a new instance,
        // or the previous call's results on a reused one.
        if (d.Length != 0)
        {
            RecordReader2 pd = new RecordReader2(d);

            // The last row wins.
            while (pd.MoveNext())
            {
                id = pd.GetInt32(StringResolver.Get(48933));
                nome = pd.GetText(StringResolver.Get(48984));
                totale = pd.GetInt32(StringResolver.Get(48990));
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

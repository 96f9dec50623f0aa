using Android.App;
using System;
using System.Linq;

/// <summary>
/// Queries a count for SessionState.Level.
/// </summary>
class CountReader
{
    private int conteggio;

    public bool QueryCount()
    {
        RecordWriter f = new RecordWriter();
        f.DeclareText(StringResolver.Get(48982), StringResolver.Get(48974));
        f.DeclareInt32(StringResolver.Get(48820), SessionState.Index);
        f.DeclareInt16(StringResolver.Get(48812), SessionState.Offset);
        f.DeclareInt32(StringResolver.Get(48804), SessionState.Code);
        f.DeclareInt32(StringResolver.Get(48859), SessionState.Level);

        byte[] d = new byte[0];
        if (!Dialogs.SendReceiveData(f.Serialize(), ref d))
            return false;

        // An empty reply leaves Count unchanged and still returns true.
        if (d.Length != 0)
        {
            RecordReader2 pd = new RecordReader2(d);

            // The last row wins.
            while (pd.MoveNext())
            {
                conteggio = pd.GetInt32(StringResolver.Get(48851));
            }
        }

        return true;
    }

    public int Count
    {
        get { return conteggio; }
    }
}

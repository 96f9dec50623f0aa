using Android.App;
using DalveRa.Classi;
using System;
using System.Linq;

class ResponseReader
{
    /// <summary>
    /// Every out value is set to its default first, so each one is assigned on every return path,
    /// failure included.
    /// </summary>
    public bool ParseResponse(string identificativo, out String denominazione, out Int16 trasportatore, out String model, out int timestamp)
    {
        denominazione = "";
        trasportatore = 0;
        model = "";
        timestamp = 0;

        RecordWriter f = new RecordWriter();
        f.DeclareText(StringResolver.Get(47008), StringResolver.Get(47064));
        f.DeclareInt32(StringResolver.Get(47073), SessionState.Index);
        f.DeclareInt16(StringResolver.Get(46949), SessionState.Offset);
        f.DeclareInt32(StringResolver.Get(47477), SessionState.Code);
        f.DeclareInt32(StringResolver.Get(47468), identificativo.ToInt());

        byte[] d = new byte[0];
        if (!Dialogs.SendReceiveData(f.ToFlagBytes(true), ref d))
            return false;
        // An empty reply counts as success, with the defaults left in place.
        if (d.Length == 0)
            return true;
        RecordReader2 pd = new RecordReader2(d);

        // Each row overwrites the outputs, so the last row wins.
        while (pd.MoveNext())
        {
            denominazione = pd.GetText(StringResolver.Get(47456));
            trasportatore = pd.GetInt16(StringResolver.Get(47461));
            model = pd.GetText(StringResolver.Get(47258));
            timestamp = pd.GetInt32(StringResolver.Get(47232));
        }

        return true;
    }
}

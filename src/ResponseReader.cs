/*
 * Looks up one entry on the server by its identifier and returns its denominazione, trasportatore,
 * model and timestamp through out parameters.
 */
using Android.App;
using DalveRa.Classi;
using System;
using System.Linq;

class ResponseReader
{
    /// <summary>
    /// The out values start as empty strings and zeros, so callers receive those when the reply is
    /// empty or has no rows. Only a failed exchange returns false.
    /// </summary>
    public bool ParseResponse(string identificativo, out String denominazione, out Int16 trasportatore, out String model, out int timestamp)
    {
        denominazione = "";
        trasportatore = 0;
        model = "";
        timestamp = 0;

        RecordWriter writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(47008), StringResolver.Get(47064));
        writer.DeclareInt32(StringResolver.Get(47073), SessionState.Index);
        writer.DeclareInt16(StringResolver.Get(46949), SessionState.Offset);
        writer.DeclareInt32(StringResolver.Get(47477), SessionState.Code);
        // identificativo arrives as text and is converted with ToInt before being sent as an
        // Int32.
        writer.DeclareInt32(StringResolver.Get(47468), identificativo.ToInt());

        byte[] reply = new byte[0];
        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply))
            return false;
        // An empty reply is treated as success and returns the default values.
        if (reply.Length == 0)
            return true;
        RecordSetReader reader = new RecordSetReader(reply);

        // Each row overwrites all four outputs, so the last row wins.
        while (reader.MoveNext())
        {
            denominazione = reader.GetText(StringResolver.Get(47456));
            trasportatore = reader.GetInt16(StringResolver.Get(47461));
            model = reader.GetText(StringResolver.Get(47258));
            timestamp = reader.GetInt32(StringResolver.Get(47232));
        }

        return true;
    }
}

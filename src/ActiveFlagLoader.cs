/*
 * Asks the server for one flag for the session, identified by Index, Offset, Code and the 16-bit
 * Revision. The text answer is converted with Extensions_Stringhe.ToBool and stored in IsActive.
 */
using DalveRa.Classi;

internal class ActiveFlagLoader
{
    public bool IsActive { get; private set; }

    public bool Load()
    {
        var writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(50384), StringResolver.Get(50374));
        writer.DeclareText(StringResolver.Get(50407), SessionState.Index);
        writer.DeclareText(StringResolver.Get(50268), SessionState.Offset);
        writer.DeclareText(StringResolver.Get(50260), SessionState.Code);
        writer.DeclareInt16(StringResolver.Get(50251), SessionState.Revision);

        var reply = new byte[0];
        // A failed exchange returns false and leaves IsActive unchanged. An empty reply returns
        // true and also leaves it unchanged.
        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply)) return false;

        if (reply.Length != 0)
        {
            var reader = new RecordSetReader(reply);
            // Each record overwrites IsActive, so when there are several records the last one
            // wins.
            while (reader.MoveNext())
            {
                IsActive = Extensions_Stringhe.ToBool(reader.GetText(StringResolver.Get(50254)));
            }
        }

        return true;
    }
}

/*
 * Requests one text answer for the session and converts it with Extensions_Stringhe.ToBool into
 * IsEnabled. Along with Index and Offset, the request carries the session's Code, Author, Status,
 * Location and Position.
 */
using DalveRa.Classi;

internal class StatusFlagLoader
{
    public bool IsEnabled { get; private set; }

    public bool Check()
    {
        var writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(46245), StringResolver.Get(46301));
        writer.DeclareText(StringResolver.Get(46321), SessionState.Index);
        writer.DeclareText(StringResolver.Get(46304), SessionState.Offset);
        writer.DeclareText(StringResolver.Get(46104), SessionState.Code);
        writer.DeclareText(StringResolver.Get(46111), SessionState.Author);
        writer.DeclareText(StringResolver.Get(46092), SessionState.Status);
        writer.DeclareText(StringResolver.Get(46081), SessionState.Location);
        writer.DeclareText(StringResolver.Get(46137), SessionState.Position);

        var reply = new byte[0];
        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply)) return false;

        // Here an empty reply counts as failure, so false covers both a failed exchange and a
        // reply with no data. IsEnabled keeps its earlier value in either case.
        if (reply.Length == 0) return false;

        var reader = new RecordSetReader(reply);
        // When several records come back, the last one decides IsEnabled.
        while (reader.MoveNext())
        {
            IsEnabled = Extensions_Stringhe.ToBool(reader.GetText(StringResolver.Get(46128)));
        }

        return true;
    }
}

using DalveRa.Classi;

/// <summary>
/// Asks the server whether a feature is enabled for the current user, status, location and
/// position.
/// </summary>
internal class StatusFlagLoader
{
    public bool IsEnabled { get; private set; }

    public bool Check()
    {
        var r = new RecordWriter();
        r.DeclareText(StringResolver.Get(46245), StringResolver.Get(46301));
        r.DeclareText(StringResolver.Get(46321), SessionState.Index);
        r.DeclareText(StringResolver.Get(46304), SessionState.Offset);
        r.DeclareText(StringResolver.Get(46104), SessionState.Code);
        r.DeclareText(StringResolver.Get(46111), SessionState.Author);
        r.DeclareText(StringResolver.Get(46092), SessionState.Status);
        r.DeclareText(StringResolver.Get(46081), SessionState.Location);
        r.DeclareText(StringResolver.Get(46137), SessionState.Position);

        var json = new byte[0];
        if (!Dialogs.SendReceiveData(r.ToFlagBytes(true), ref json)) return false;

        // Unlike the other loaders, an empty reply is treated as a failure here, and IsEnabled
        // keeps its previous value.
        if (json.Length == 0) return false;

        var reader = new RecordReader2(json);
        while (reader.MoveNext())
        {
            // With several rows, the last one decides the flag.
            IsEnabled = Extensions_Stringhe.ToBool(reader.GetText(StringResolver.Get(46128)));
        }

        return true;
    }
}

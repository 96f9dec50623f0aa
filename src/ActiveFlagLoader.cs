using DalveRa.Classi;

/// <summary>
/// Reads an active flag for the current session and revision.
/// </summary>
internal class ActiveFlagLoader
{
    public bool IsActive { get; private set; }

    public bool Load()
    {
        var r = new RecordWriter();
        r.DeclareText(StringResolver.Get(50384), StringResolver.Get(50374));
        r.DeclareText(StringResolver.Get(50407), SessionState.Index);
        r.DeclareText(StringResolver.Get(50268), SessionState.Offset);
        r.DeclareText(StringResolver.Get(50260), SessionState.Code);
        r.DeclareInt16(StringResolver.Get(50251), SessionState.Revision);

        var json = new byte[0];
        if (!Dialogs.SendReceiveData(r.ToFlagBytes(true), ref json)) return false;

        // An empty reply leaves IsActive unchanged and still returns true.
        if (json.Length != 0)
        {
            var reader = new RecordReader2(json);
            while (reader.MoveNext())
            {
                // With several rows, the last one decides the flag.
                IsActive = Extensions_Stringhe.ToBool(reader.GetText(StringResolver.Get(50254)));
            }
        }

        return true;
    }
}

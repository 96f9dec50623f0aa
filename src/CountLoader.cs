/// <summary>
/// Reads a count for the current session and level.
/// </summary>
internal class CountLoader
{
    public int Count { get; private set; }

    public bool Load()
    {
        var r = new RecordWriter();
        r.DeclareText(StringResolver.Get(44062), StringResolver.Get(46031));
        r.DeclareText(StringResolver.Get(45846), SessionState.Index);
        r.DeclareText(StringResolver.Get(47938), SessionState.Offset);
        r.DeclareText(StringResolver.Get(47775), SessionState.Code);
        r.DeclareInt32(StringResolver.Get(47766), SessionState.Level);

        var json = new byte[0];
        if (!Dialogs.SendReceiveData(r.ToFlagBytes(true), ref json)) return false;

        // An empty reply leaves Count at its previous value, zero on a new instance, and still
        // returns true.
        if (json.Length != 0)
        {
            var reader = new RecordReader2(json);
            while (reader.MoveNext())
            {
                Count = reader.GetInt32(StringResolver.Get(47758));
            }
        }

        return true;
    }
}

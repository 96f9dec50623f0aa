/// <summary>
/// Requests one integer for the session, identified by Index, Offset, Code and the 32-bit Level,
/// and keeps it in Count. A failed exchange returns false. An empty reply returns true and leaves
/// Count at its previous value, which is zero at first.
/// </summary>
internal class CountLoader
{
    public int Count { get; private set; }

    public bool Load()
    {
        var writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(44062), StringResolver.Get(46031));
        writer.DeclareText(StringResolver.Get(45846), SessionState.Index);
        writer.DeclareText(StringResolver.Get(47938), SessionState.Offset);
        writer.DeclareText(StringResolver.Get(47775), SessionState.Code);
        writer.DeclareInt32(StringResolver.Get(47766), SessionState.Level);

        var reply = new byte[0];
        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply)) return false;

        if (reply.Length != 0)
        {
            var reader = new RecordSetReader(reply);
            while (reader.MoveNext())
            {
                Count = reader.GetInt32(StringResolver.Get(47758));
            }
        }

        return true;
    }
}

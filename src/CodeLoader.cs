/// <summary>
/// Fetches a single code, either for the session revision or for a given id; both overloads write
/// the same Code property.
/// </summary>
internal class CodeLoader
{
    public string Code { get; private set; } = "";

    public bool LoadCode()
    {
        var r = new RecordWriter();
        r.DeclareText(StringResolver.Get(44093), StringResolver.Get(45838));
        r.DeclareText(StringResolver.Get(45868), SessionState.Index);
        r.DeclareText(StringResolver.Get(45811), SessionState.Offset);
        r.DeclareText(StringResolver.Get(45803), SessionState.Code);
        r.DeclareInt16(StringResolver.Get(45794), SessionState.Revision);

        var json = new byte[0];
        if (!Dialogs.SendReceiveData(r.ToFlagBytes(true), ref json)) return false;

        // An empty reply keeps the previous Code, which may come from the other overload.
        if (json.Length != 0)
        {
            var reader = new RecordReader2(json);
            while (reader.MoveNext())
            {
                Code = reader.GetText(StringResolver.Get(45797));
            }
        }

        return true;
    }

    /// <summary>
    /// Same as the parameterless overload, but the request is keyed by id instead of the session
    /// revision.
    /// </summary>
    public bool LoadCode(int id)
    {
        var r = new RecordWriter();
        r.DeclareText(StringResolver.Get(45589), StringResolver.Get(45581));
        r.DeclareText(StringResolver.Get(45609), SessionState.Index);
        r.DeclareText(StringResolver.Get(45603), SessionState.Offset);
        r.DeclareText(StringResolver.Get(45659), SessionState.Code);
        r.DeclareInt32(StringResolver.Get(45650), id);

        var json = new byte[0];
        if (!Dialogs.SendReceiveData(r.ToFlagBytes(true), ref json)) return false;

        if (json.Length != 0)
        {
            var reader = new RecordReader2(json);
            while (reader.MoveNext())
            {
                Code = reader.GetText(StringResolver.Get(45691));
            }
        }

        return true;
    }
}

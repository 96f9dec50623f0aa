/// <summary>
/// Fetches one text value into Code through one of two requests. The parameterless overload
/// identifies the caller by the session's Revision; the other sends a caller-given id as a 32-bit
/// integer instead. Both return false only when the exchange fails. An empty reply returns true and
/// keeps the previous Code, which starts as "".
/// </summary>
internal class CodeLoader
{
    public string Code { get; private set; } = "";

    public bool LoadCode()
    {
        var writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(44093), StringResolver.Get(45838));
        writer.DeclareText(StringResolver.Get(45868), SessionState.Index);
        writer.DeclareText(StringResolver.Get(45811), SessionState.Offset);
        writer.DeclareText(StringResolver.Get(45803), SessionState.Code);
        writer.DeclareInt16(StringResolver.Get(45794), SessionState.Revision);

        var reply = new byte[0];
        // On failure Code is not touched, so callers must check the return value before they read
        // it.
        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply)) return false;

        if (reply.Length != 0)
        {
            var reader = new RecordSetReader(reply);
            // Records overwrite Code in turn, so only the last record's value is kept.
            while (reader.MoveNext())
            {
                Code = reader.GetText(StringResolver.Get(45797));
            }
        }

        return true;
    }

    public bool LoadCode(int id)
    {
        var writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(45589), StringResolver.Get(45581));
        writer.DeclareText(StringResolver.Get(45609), SessionState.Index);
        writer.DeclareText(StringResolver.Get(45603), SessionState.Offset);
        writer.DeclareText(StringResolver.Get(45659), SessionState.Code);
        // This id takes the place of the Revision field that the parameterless overload sends.
        writer.DeclareInt32(StringResolver.Get(45650), id);

        var reply = new byte[0];
        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply)) return false;

        if (reply.Length != 0)
        {
            var reader = new RecordSetReader(reply);
            while (reader.MoveNext())
            {
                Code = reader.GetText(StringResolver.Get(45691));
            }
        }

        return true;
    }
}

/// <summary>
/// Fetches one record for the given id and copies its sixteen columns into read-only properties. If
/// the reply repeats records, each overwrites the last, so the final one wins. A failed exchange
/// returns false and an empty reply returns true. In both cases the properties keep what an earlier
/// call or the defaults of "" and 0 left, so an instance reused for another id can show the
/// previous id's data.
/// </summary>
internal class ShipmentData
{
    public string Code { get; private set; } = "";
    public short Kind { get; private set; }
    public string Description { get; private set; } = "";
    public int Number { get; private set; }
    public string Label { get; private set; } = "";
    public string Unit { get; private set; } = "";
    public string Barcode { get; private set; } = "";
    public string Location { get; private set; } = "";
    public string Batch { get; private set; } = "";
    public string Status { get; private set; } = "";
    public string Reference { get; private set; } = "";
    public string Notes { get; private set; } = "";
    public string Comment { get; private set; } = "";
    public int SecondNumber { get; private set; }
    public int ThirdNumber { get; private set; }
    public int FourthNumber { get; private set; }

    /// <summary>
    /// Nothing is reset between calls on the same instance.
    /// </summary>
    public bool Load(int id)
    {
        var writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(44813), StringResolver.Get(44861));
        writer.DeclareText(StringResolver.Get(44876), SessionState.Index);
        writer.DeclareText(StringResolver.Get(44868), SessionState.Offset);
        writer.DeclareText(StringResolver.Get(44924), SessionState.Code);
        // The id is sent as a 32-bit integer and is the only caller-given value; no Revision or
        // Level is sent.
        writer.DeclareInt32(StringResolver.Get(44636), id);

        var reply = new byte[0];
        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply)) return false;

        // The return value alone cannot tell a found record from an empty reply, because both give
        // true.
        if (reply.Length != 0)
        {
            var reader = new RecordSetReader(reply);
            while (reader.MoveNext())
            {
                Code = reader.GetText(StringResolver.Get(44409));
                Kind = reader.GetInt16(StringResolver.Get(46396));
                Description = reader.GetText(StringResolver.Get(46572));
                Number = reader.GetInt32(StringResolver.Get(46446));
                Label = reader.GetText(StringResolver.Get(44078));
                Unit = reader.GetText(StringResolver.Get(44106));
                Barcode = reader.GetText(StringResolver.Get(44179));
                Location = reader.GetText(StringResolver.Get(44054));
                Batch = reader.GetText(StringResolver.Get(46437));
                Status = reader.GetText(StringResolver.Get(44240));
                Reference = reader.GetText(StringResolver.Get(44406));
                Notes = reader.GetText(StringResolver.Get(46532));
                Comment = reader.GetText(StringResolver.Get(44056));
                SecondNumber = reader.GetInt32(StringResolver.Get(44272));
                ThirdNumber = reader.GetInt32(StringResolver.Get(44158));
                FourthNumber = reader.GetInt32(StringResolver.Get(46227));
            }
        }

        return true;
    }
}

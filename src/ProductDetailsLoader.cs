/// <summary>
/// Loads one set of detail values for the current session into sixteen read-only properties. The
/// request carries only Index, Offset and Code, with no Revision or Level field. A failed exchange
/// returns false and every property keeps its earlier value. An empty reply returns true with the
/// same effect, so the defaults of "" and 0 can remain.
/// </summary>
internal class ProductDetailsLoader
{
    public int Flags { get; private set; }
    public string Code { get; private set; } = "";
    public short Kind { get; private set; }
    public string Description { get; private set; } = "";
    public int SecondNumber { get; private set; }
    public string Label { get; private set; } = "";
    public string Unit { get; private set; } = "";
    public string Barcode { get; private set; } = "";
    public string Location { get; private set; } = "";
    public string Batch { get; private set; } = "";
    public string Status { get; private set; } = "";
    public string Reference { get; private set; } = "";
    public string Notes { get; private set; } = "";
    public int Count { get; private set; }
    public int Sequence { get; private set; }
    public int FifthNumber { get; private set; }

    public bool LoadDetails()
    {
        var writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(44789), StringResolver.Get(44781));
        writer.DeclareText(StringResolver.Get(44639), SessionState.Index);
        writer.DeclareText(StringResolver.Get(44659), SessionState.Offset);
        writer.DeclareText(StringResolver.Get(44651), SessionState.Code);

        var reply = new byte[0];
        // Callers should read the properties only when this returns true. Even then, an empty
        // reply leaves them unchanged.
        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply)) return false;

        if (reply.Length != 0)
        {
            var reader = new RecordSetReader(reply);
            // Each record overwrites all sixteen properties, so with several records only the last
            // record's values survive. Values from different records are never mixed.
            while (reader.MoveNext())
            {
                Flags = reader.GetInt32(StringResolver.Get(44642));
                Code = reader.GetText(StringResolver.Get(44293));
                Kind = reader.GetInt16(StringResolver.Get(44445));
                Description = reader.GetText(StringResolver.Get(44434));
                SecondNumber = reader.GetInt32(StringResolver.Get(44318));
                Label = reader.GetText(StringResolver.Get(44537));
                Unit = reader.GetText(StringResolver.Get(44426));
                Barcode = reader.GetText(StringResolver.Get(44645));
                Location = reader.GetText(StringResolver.Get(44498));
                Batch = reader.GetText(StringResolver.Get(44422));
                Status = reader.GetText(StringResolver.Get(44468));
                Reference = reader.GetText(StringResolver.Get(44338));
                Notes = reader.GetText(StringResolver.Get(44509));
                Count = reader.GetInt32(StringResolver.Get(44309));
                Sequence = reader.GetInt32(StringResolver.Get(44322));
                FifthNumber = reader.GetInt32(StringResolver.Get(44363));
            }
        }

        return true;
    }
}

/// <summary>
/// Uploads every item of every AppFlow group as a row of a nested record set. Each row holds a
/// 16-bit number, two texts and a checked flag. The rows are serialized into one byte field of a
/// request that also carries the session's Index, Offset, Revision and Code. Only the exchange's
/// success is returned.
/// </summary>
internal class ReportUploader
{
    public bool Upload()
    {
        var items = new RecordWriter();
        items.Declare(StringResolver.Get(48018), RecordWriter.FieldKind.Int16);
        items.Declare(StringResolver.Get(48728), RecordWriter.FieldKind.String);
        items.Declare(StringResolver.Get(48651), RecordWriter.FieldKind.String);
        items.Declare(StringResolver.Get(46203), RecordWriter.FieldKind.Boolean);

        foreach (var group in AppFlow.Groups)
        {
            foreach (var item in group.Items)
            {
                // Calling ClearValues before each row and Pack after it adds one row per item,
                // ordered by group and then by item.
                items.ClearValues();
                items.SetInt16(StringResolver.Get(48018), item.Number);
                items.SetText(StringResolver.Get(48728), item.Description);
                items.SetText(StringResolver.Get(48651), item.Code);
                items.SetBoolean(StringResolver.Get(46203), item.Checked);
                items.Pack();
            }
        }

        var writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(48246), StringResolver.Get(48229));
        writer.DeclareText(StringResolver.Get(50467), SessionState.Index);
        writer.DeclareText(StringResolver.Get(50333), SessionState.Offset);
        // The same resolved name used for the rows' number column is used here for Revision; the
        // two are in separate record sets.
        writer.DeclareInt16(StringResolver.Get(48018), SessionState.Revision);
        writer.DeclareText(StringResolver.Get(50325), SessionState.Code);
        writer.DeclareBytes(StringResolver.Get(50316), items.Serialize());

        var reply = new byte[0];
        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply)) return false;

        return true;
    }
}

using Android.App;
using DalveRa.Classi;
using System;
using System.Linq;

/// <summary>
/// Contacts no server.
/// </summary>
class ReportExporter
{
    /// <summary>
    /// Serializes the session's report fields and writes them to a new file named by a fresh GUID
    /// plus a fixed suffix, so every call creates a separate file. Returns the write result.
    /// </summary>
    public bool ExportReport(Activity activity)
    {
        RecordWriter writer = new RecordWriter();

        writer.DeclareText(StringResolver.Get(44706), StringResolver.Get(44762));
        writer.DeclareInt32(StringResolver.Get(44714), SessionState.Index);
        writer.DeclareInt16(StringResolver.Get(44805), SessionState.Offset);
        writer.DeclareInt32(StringResolver.Get(43214), SessionState.Code);
        writer.DeclareDateTime(StringResolver.Get(43361), SessionState.StartTime);
        writer.DeclareDateTime(StringResolver.Get(43342), SessionState.EndTime);
        writer.DeclareDecimal(StringResolver.Get(43219), SessionState.Price);
        writer.DeclareDecimal(StringResolver.Get(44734), SessionState.Total);
        writer.DeclareInt32(StringResolver.Get(43226), SessionState.Rating);
        writer.DeclareInt32(StringResolver.Get(43168), SessionState.Priority);
        writer.DeclareText(StringResolver.Get(44737), SessionState.Revision);

        return FileRW.WriteAllBytes(Guid.NewGuid().ToString() + StringResolver.Get(44740), writer.ToFlagBytes(true));
    }
}

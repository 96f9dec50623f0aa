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
        Guid guid;
        RecordWriter fw = new RecordWriter();

        fw.DeclareText(StringResolver.Get(44706), StringResolver.Get(44762));
        fw.DeclareInt32(StringResolver.Get(44714), SessionState.Index);
        fw.DeclareInt16(StringResolver.Get(44805), SessionState.Offset);
        fw.DeclareInt32(StringResolver.Get(43214), SessionState.Code);
        fw.DeclareDateTime(StringResolver.Get(43361), SessionState.StartTime);
        fw.DeclareDateTime(StringResolver.Get(43342), SessionState.EndTime);
        fw.DeclareDecimal(StringResolver.Get(43219), SessionState.Price);
        fw.DeclareDecimal(StringResolver.Get(44734), SessionState.Total);
        fw.DeclareInt32(StringResolver.Get(43226), SessionState.Rating);
        fw.DeclareInt32(StringResolver.Get(43168), SessionState.Priority);
        fw.DeclareText(StringResolver.Get(44737), SessionState.Revision);

        byte[] data;
        guid = System.Guid.NewGuid();
        data = fw.ToFlagBytes(true);
        return FileRW.WriteAllBytes(guid.ToString() + StringResolver.Get(44740), data);
    }
}

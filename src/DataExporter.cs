using Android.App;
using DalveRa.Classi;
using System;
using System.Linq;

/// <summary>
/// Contacts no server.
/// </summary>
class DataExporter
{
    /// <summary>
    /// Writes the session fields, the code and the current time to a new GUID-named file. Every
    /// call creates a separate file.
    /// </summary>
    public bool ExportData(Activity activity, String Codice)
    {
        Guid guid;
        RecordWriter fw = new RecordWriter();

        fw.DeclareText(StringResolver.Get(45819), StringResolver.Get(45273));
        fw.DeclareInt32(StringResolver.Get(43135), SessionState.Index);
        fw.DeclareInt16(StringResolver.Get(43127), SessionState.Offset);
        fw.DeclareInt32(StringResolver.Get(43072), SessionState.Code);
        fw.DeclareText(StringResolver.Get(44954), Codice);
        fw.DeclareDateTime(StringResolver.Get(45762), DateTime.Now);
        fw.DeclareDecimal(StringResolver.Get(43119), SessionState.Price);
        fw.DeclareDecimal(StringResolver.Get(45073), SessionState.Total);
        fw.DeclareText(StringResolver.Get(45775), SessionState.Revision);

        byte[] data;
        guid = System.Guid.NewGuid();
        data = fw.ToFlagBytes(true);
        return FileRW.WriteAllBytes(guid.ToString() + StringResolver.Get(45069), data);

    }
}

using System;

/// <summary>
/// Sends a log entry with the same shape as the status report but under different field names.
/// </summary>
internal class DeviceLogSender
{
    public bool SendLog(string file = null, byte[] data = null)
    {
        var r = new RecordWriter();
        r.DeclareText(StringResolver.Get(48659), StringResolver.Get(48640));
        r.DeclareText(StringResolver.Get(48536), SessionState.Index);
        r.DeclareText(StringResolver.Get(48528), SessionState.Offset);
        r.DeclareText(StringResolver.Get(48520), SessionState.Code);
        r.DeclareInt16(StringResolver.Get(48637), SessionState.Revision);
        // Local device time, as in the status sender.
        r.DeclareDateTime(StringResolver.Get(50868), DateTime.Now);
        r.DeclareDecimal(StringResolver.Get(50861), SessionState.Price);
        r.DeclareDecimal(StringResolver.Get(50904), SessionState.Total);
        if (file != null) r.DeclareBytes(file, data);

        var json = new byte[0];
        if (!Dialogs.SendReceiveData(r.ToFlagBytes(true), ref json)) return false;

        return true;
    }
}

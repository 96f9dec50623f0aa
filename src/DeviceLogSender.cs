/*
 * Sends a timestamped report with the session fields and the current latitude and longitude,
 * optionally with one byte attachment. The reply is ignored, so the result only tells whether the
 * exchange succeeded.
 */
using System;

internal class DeviceLogSender
{
    public bool SendLog(string file = null, byte[] data = null)
    {
        var writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(48659), StringResolver.Get(48640));
        writer.DeclareText(StringResolver.Get(48536), SessionState.Index);
        writer.DeclareText(StringResolver.Get(48528), SessionState.Offset);
        writer.DeclareText(StringResolver.Get(48520), SessionState.Code);
        writer.DeclareInt16(StringResolver.Get(48637), SessionState.Revision);
        writer.DeclareDateTime(StringResolver.Get(50868), DateTime.Now);
        writer.DeclareDecimal(StringResolver.Get(50861), SessionState.Latitude);
        writer.DeclareDecimal(StringResolver.Get(50904), SessionState.Longitude);
        // The file argument itself becomes the attachment's field name. When file is null no
        // attachment is added and data goes unused.
        if (file != null) writer.DeclareBytes(file, data);

        var reply = new byte[0];
        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply)) return false;

        return true;
    }
}

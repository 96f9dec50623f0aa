/*
 * Reports the session identity, Revision, current local time and latitude and longitude to the
 * server. The reply is not read, so true means only that SendReceiveData succeeded.
 */
using System;

internal class DeviceStatusSender
{
    public bool SendStatus()
    {
        var writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(47792), StringResolver.Get(47784));
        writer.DeclareText(StringResolver.Get(47827), SessionState.Index);
        writer.DeclareText(StringResolver.Get(47819), SessionState.Offset);
        writer.DeclareText(StringResolver.Get(47811), SessionState.Code);
        writer.DeclareInt16(StringResolver.Get(47871), SessionState.Revision);
        // DateTime.Now is the device's local time, not UTC.
        writer.DeclareDateTime(StringResolver.Get(48844), DateTime.Now);
        writer.DeclareDecimal(StringResolver.Get(48837), SessionState.Latitude);
        writer.DeclareDecimal(StringResolver.Get(48872), SessionState.Longitude);

        var reply = new byte[0];
        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply)) return false;

        return true;
    }
}

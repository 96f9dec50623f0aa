using System;

/// <summary>
/// Reports device status stamped with local time; the reply is ignored and only success is
/// returned.
/// </summary>
internal class DeviceStatusSender
{
    public bool SendStatus()
    {
        var r = new RecordWriter();
        r.DeclareText(StringResolver.Get(47792), StringResolver.Get(47784));
        r.DeclareText(StringResolver.Get(47827), SessionState.Index);
        r.DeclareText(StringResolver.Get(47819), SessionState.Offset);
        r.DeclareText(StringResolver.Get(47811), SessionState.Code);
        r.DeclareInt16(StringResolver.Get(47871), SessionState.Revision);
        // DateTime.Now is local time, so the value depends on the device's time zone.
        r.DeclareDateTime(StringResolver.Get(48844), DateTime.Now);
        r.DeclareDecimal(StringResolver.Get(48837), SessionState.Price);
        r.DeclareDecimal(StringResolver.Get(48872), SessionState.Total);

        var json = new byte[0];
        if (!Dialogs.SendReceiveData(r.ToFlagBytes(true), ref json)) return false;

        return true;
    }
}

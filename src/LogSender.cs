/*
 * Sends a record to the server with the session identifiers, revision, current local time and the
 * session's latitude and longitude. The reply is discarded, and the result only reports whether
 * the exchange went through.
 */
using Android.App;
using System;
using System.Linq;

class LogSender
{
    public bool SendLog()
    {
        RecordWriter writer = new RecordWriter();

        writer.DeclareText(StringResolver.Get(48880), StringResolver.Get(48155));
        writer.DeclareInt32(StringResolver.Get(48254), SessionState.Index);
        writer.DeclareInt16(StringResolver.Get(50087), SessionState.Offset);
        writer.DeclareInt32(StringResolver.Get(50143), SessionState.Code);
        writer.DeclareText(StringResolver.Get(50464), SessionState.Revision);
        // DateTime.Now is the device's local time, captured when the record is built.
        writer.DeclareDateTime(StringResolver.Get(51488), DateTime.Now);

        writer.DeclareDecimal(StringResolver.Get(51545), SessionState.Latitude);
        writer.DeclareDecimal(StringResolver.Get(51540), SessionState.Longitude);

        byte[] reply = new byte[0];
        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply))
            return false;

        return true;
    }
}

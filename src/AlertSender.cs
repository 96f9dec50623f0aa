/*
 * Sends one record to the server carrying the session identifiers, the revision text and the
 * caller's code. The reply content is ignored, and the result only reports whether the exchange
 * succeeded.
 */
using Android.App;
using System;
using System.Linq;

class AlertSender
{
    public bool SendAlert(String Codice)
    {
        RecordWriter writer = new RecordWriter();

        writer.DeclareText(StringResolver.Get(52920), StringResolver.Get(52851));
        writer.DeclareInt32(StringResolver.Get(52628), SessionState.Index);
        writer.DeclareInt16(StringResolver.Get(52620), SessionState.Offset);
        writer.DeclareInt32(StringResolver.Get(52612), SessionState.Code);
        writer.DeclareText(StringResolver.Get(52667), SessionState.Revision);
        writer.DeclareText(StringResolver.Get(52657), Codice);

        byte[] reply = new byte[0];
        // The call fills the reply buffer, but nothing here reads it.
        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply))
            return false;

        return true;
    }
}

using Android.App;
using System;
using System.Linq;

class AlertSender
{
    /// <summary>
    /// The reply content is ignored. The result reports only whether the exchange succeeded.
    /// </summary>
    public bool SendAlert(String Codice)
    {
        RecordWriter f = new RecordWriter();

        f.DeclareText(StringResolver.Get(52920), StringResolver.Get(52851));
        f.DeclareInt32(StringResolver.Get(52628), SessionState.Index);
        f.DeclareInt16(StringResolver.Get(52620), SessionState.Offset);
        f.DeclareInt32(StringResolver.Get(52612), SessionState.Code);
        f.DeclareText(StringResolver.Get(52667), SessionState.Revision);
        f.DeclareText(StringResolver.Get(52657), Codice);

        byte[] d = new byte[0];
        if (!Dialogs.SendReceiveData(f.ToFlagBytes(true), ref d))
            return false;

        return true;
    }
}

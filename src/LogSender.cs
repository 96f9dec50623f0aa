using Android.App;
using System;
using System.Linq;

class LogSender
{
    /// <summary>
    /// The reply content is ignored, so true means only that the exchange succeeded.
    /// </summary>
    public bool SendLog()
    {
        RecordWriter fw = new RecordWriter();

        fw.DeclareText(StringResolver.Get(48880), StringResolver.Get(48155));
        fw.DeclareInt32(StringResolver.Get(48254), SessionState.Index);
        fw.DeclareInt16(StringResolver.Get(50087), SessionState.Offset);
        fw.DeclareInt32(StringResolver.Get(50143), SessionState.Code);
        fw.DeclareText(StringResolver.Get(50464), SessionState.Revision);
        fw.DeclareDateTime(StringResolver.Get(51488), DateTime.Now);

        fw.DeclareDecimal(StringResolver.Get(51545), SessionState.Price);
        fw.DeclareDecimal(StringResolver.Get(51540), SessionState.Total);

        byte[] d = new byte[0];
        if (!Dialogs.SendReceiveData(fw.ToFlagBytes(true), ref d))
            return false;

        return true;
    }
}

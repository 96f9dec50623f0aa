/*
 * Requests a file from the server using the session identifiers and revision, and writes the
 * returned bytes under a fixed name through FileRW.
 */
using Android.App;
using Android.Graphics;
using DalveRa.Classi;
using System;
using System.Linq;

class FileDownloader
{
    public bool DownloadFile()
    {
        RecordWriter writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(44102), StringResolver.Get(44128));
        writer.DeclareInt32(StringResolver.Get(45967), SessionState.Index);
        writer.DeclareInt16(StringResolver.Get(45959), SessionState.Offset);
        writer.DeclareInt32(StringResolver.Get(46015), SessionState.Code);
        writer.DeclareText(StringResolver.Get(46006), SessionState.Revision);

        byte[] data = new byte[0];
        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref data))
            return false;
        // An empty reply counts as failure here, so no empty file is written and FileRW is not
        // called.
        if (data.Length == 0)
            return false;

        return FileRW.WriteAllBytes(StringResolver.Get(45993), data);
    }
}

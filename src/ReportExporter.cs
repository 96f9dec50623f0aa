/*
 * Packs the current position data from SessionState into a record: CET and UTC timestamps,
 * latitude, longitude, speed and bearing, together with the session identifiers and revision. It
 * saves that record to a new, uniquely named file instead of sending it. The result is whatever
 * FileRW.WriteAllBytes returns.
 */
using Android.App;
using DalveRa.Classi;
using System;
using System.Linq;

class ReportExporter
{
    public bool ExportReport(Activity activity)
    {
        RecordWriter writer = new RecordWriter();

        writer.DeclareText(StringResolver.Get(44706), StringResolver.Get(44762));
        writer.DeclareInt32(StringResolver.Get(44714), SessionState.Index);
        writer.DeclareInt16(StringResolver.Get(44805), SessionState.Offset);
        writer.DeclareInt32(StringResolver.Get(43214), SessionState.Code);
        writer.DeclareDateTime(StringResolver.Get(43361), SessionState.PositionTimeCet);
        writer.DeclareDateTime(StringResolver.Get(43342), SessionState.PositionTimeUtc);
        writer.DeclareDecimal(StringResolver.Get(43219), SessionState.Latitude);
        writer.DeclareDecimal(StringResolver.Get(44734), SessionState.Longitude);
        writer.DeclareInt32(StringResolver.Get(43226), SessionState.Speed);
        writer.DeclareInt32(StringResolver.Get(43168), SessionState.Bearing);
        writer.DeclareText(StringResolver.Get(44737), SessionState.Revision);

        // A fresh Guid on each call means every report becomes a separate file.
        return FileRW.WriteAllBytes(Guid.NewGuid().ToString() + StringResolver.Get(44740), writer.ToFlagBytes(true));
    }
}

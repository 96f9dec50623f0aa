/*
 * Loads the session's locations into Locations, one ShortRecord for each record in the reply. The
 * request is keyed by Index, Offset, Code and Level. Each record's sixteen columns are copied into
 * matching properties.
 */
using System.Collections.Generic;

internal class LocationListLoader
{
    /// <summary>
    /// The list instance is created once and never replaced, so callers that hold a reference see
    /// every reload.
    /// </summary>
    public List<ShortRecord> Locations { get; } = new List<ShortRecord>();

    public bool LoadLocations()
    {
        var writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(50900), StringResolver.Get(50892));
        writer.DeclareText(StringResolver.Get(50912), SessionState.Index);
        writer.DeclareText(StringResolver.Get(50712), SessionState.Offset);
        writer.DeclareText(StringResolver.Get(50704), SessionState.Code);
        writer.DeclareInt32(StringResolver.Get(50711), SessionState.Level);

        var reply = new byte[0];
        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply)) return false;

        // Clearing happens only after a successful exchange. A failure returns false and keeps the
        // locations loaded earlier; a successful empty reply leaves the list empty.
        Locations.Clear();

        if (reply.Length != 0)
        {
            var reader = new RecordSetReader(reply);
            while (reader.MoveNext())
            {
                var location = new ShortRecord();
                location.LocationId = reader.GetInt32(StringResolver.Get(50747));
                location.Code = reader.GetText(StringResolver.Get(50239));
                location.TypeId = reader.GetInt16(StringResolver.Get(51644));
                location.SecondLabel = reader.GetText(StringResolver.Get(51696));
                location.MatchLocationId = reader.GetInt32(StringResolver.Get(50692));
                location.ThirdLabel = reader.GetText(StringResolver.Get(50207));
                location.FourthLabel = reader.GetText(StringResolver.Get(50750));
                location.FifthLabel = reader.GetText(StringResolver.Get(51604));
                location.SixthLabel = reader.GetText(StringResolver.Get(51633));
                location.SeventhLabel = reader.GetText(StringResolver.Get(50772));
                location.EighthLabel = reader.GetText(StringResolver.Get(51487));
                location.NinthLabel = reader.GetText(StringResolver.Get(51596));
                location.TenthLabel = reader.GetText(StringResolver.Get(50703));
                location.ThirdNumber = reader.GetInt32(StringResolver.Get(51672));
                location.FourthNumber = reader.GetInt32(StringResolver.Get(50730));
                location.FifthNumber = reader.GetInt32(StringResolver.Get(52009));
                // Records are appended in reply order, so list positions follow the server's
                // ordering.
                Locations.Add(location);
            }
        }

        return true;
    }
}

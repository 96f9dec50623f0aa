/*
 * Fills a caller's list with one MappedRecord for each record returned for the session's Index,
 * Offset, Code and Level. Each record is read column by column into fixed properties. Records are
 * appended in the order the reply gives them.
 */
using System.Collections.Generic;

internal class ItemListLoader
{
    /// <summary>
    /// items is passed by ref, but only its contents change; the same list object is filled.
    /// </summary>
    public bool LoadItems(ref List<MappedRecord> items)
    {
        // The list is emptied before the request, so a failed exchange leaves the caller with an
        // empty list and false. A null list throws here.
        items.Clear();

        var writer = new RecordWriter();
        writer.DeclareText(StringResolver.Get(44821), StringResolver.Get(44915));
        writer.DeclareText(StringResolver.Get(45454), SessionState.Index);
        writer.DeclareText(StringResolver.Get(45485), SessionState.Offset);
        writer.DeclareText(StringResolver.Get(45477), SessionState.Code);
        writer.DeclareInt32(StringResolver.Get(45532), SessionState.Level);

        var reply = new byte[0];
        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply)) return false;

        if (reply.Length != 0)
        {
            var reader = new RecordSetReader(reply);
            // An empty reply skips this block and returns true with the list still empty.
            while (reader.MoveNext())
            {
                var item = new MappedRecord();
                item.ArticleId = reader.GetInt32(StringResolver.Get(47277));
                item.CustomerArticleId = reader.GetInt32(StringResolver.Get(47264));
                item.Code = reader.GetText(StringResolver.Get(47541));
                item.ArticleType = reader.GetInt16(StringResolver.Get(47420));
                item.SecondLabel = reader.GetText(StringResolver.Get(47285));
                item.ThirdNumber = reader.GetInt32(StringResolver.Get(47486));
                item.ThirdLabel = reader.GetText(StringResolver.Get(47389));
                item.FourthLabel = reader.GetText(StringResolver.Get(47553));
                item.FifthLabel = reader.GetText(StringResolver.Get(47364));
                item.SixthLabel = reader.GetText(StringResolver.Get(47578));
                item.SeventhLabel = reader.GetText(StringResolver.Get(47239));
                item.EighthLabel = reader.GetText(StringResolver.Get(45248));
                item.NinthLabel = reader.GetText(StringResolver.Get(47613));
                item.TenthLabel = reader.GetText(StringResolver.Get(47597));
                item.FourteenthLabel = reader.GetText(StringResolver.Get(46873));
                item.FourthNumber = reader.GetInt32(StringResolver.Get(47380));
                item.FifthNumber = reader.GetInt32(StringResolver.Get(47409));
                // All numeric columns are read as 32-bit integers except ArticleType, which is
                // read with GetInt16.
                item.NodeColorMode = reader.GetInt32(StringResolver.Get(47250));
                items.Add(item);
            }
        }

        return true;
    }
}

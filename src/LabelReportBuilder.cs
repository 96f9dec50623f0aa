/*
 * Turns stop and group data held by AppFlow into lists of DetailRow entries. Each list comes from
 * one DetailRowBuilder, which appends labelled text, integer, decimal and separator rows in call
 * order. BuildOrderLines reports a single stop, BuildPickLines aggregates several stops under the
 * first stop's group, and BuildSummaryLines totals every item of one group chosen by index. Labels
 * pass through StringResolver.Get and then LocalizedText.GetTranslation. ReportKind and the
 * ConfigStore option levels decide which optional sections appear. Because the returned list keeps
 * the order of the builder calls, moving a block changes where its rows show up.
 */
using System;
using System.Collections.Generic;
using DalveRa.Classi;
using DalveRa.Structs;

internal class LabelReportBuilder
{
    /// <summary>
    /// In BuildOrderLines, Detailed and Complete add the packaging totals, product lines, reference
    /// and sequence rows. Transfer adds only the category row, Complete also adds the distance row,
    /// and None adds none of these.
    /// </summary>
    public enum ReportKind
    {
        None = 0,
        Detailed = 1,
        Transfer = 2,
        Complete = 3
    }

    /// <summary>
    /// stopId selects both the item and its group. The other arguments are caller-supplied values
    /// shown only under specific conditions. packagings is enumerated whenever kind is Detailed or
    /// Complete.
    /// </summary>
    public static List<DetailRow> BuildOrderLines(short stopId, ReportKind kind, List<ImballaggioSupporto> packagings, string categoryValue, string distanceValue, int firstCounter, int secondCounter, string reference, int sequence, string status, string firstCode, int firstQuantity, string firstNote, string secondCode, int secondQuantity, string secondNote, string thirdCode, int thirdQuantity, string thirdNote, string fourthCode, int fourthQuantity, string fourthNote)
    {
        AppFlow.ItemInfo item = AppFlow.GetItem(stopId);
        AppFlow.OrderGroup group = AppFlow.GetGroup(stopId);
        DetailRowBuilder builder = new DetailRowBuilder();

        // The header always emits these six group rows, then a separator and the group's start and
        // end times. Here the trailing flag is true only for Key and Kind.
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(57123)), group.TripNumber, false);
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(57149)), group.DepotCode, false);
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(57131)), group.DepotDescription, false);
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(57174)), group.Key, true);
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(55408)), group.Kind, true);
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(55370)), group.OperationKind, false);

        builder.AddSeparatorRow();

        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(55336)), group.StartTime, false);
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(55389)), group.EndTime, false);

        // The label depends on whether OperationType equals the 57213 string. The same comparison
        // drives the time window below and the category formatting later.
        if (item.Reference.IsValorizzato())
        {
            if (item.OperationType == StringResolver.Get(57213))
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(57189)), item.Reference, false);
            }
            else
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56982)), item.Reference, false);
            }
        }

        if (item.OperationType == StringResolver.Get(57213))
        {
            // The window appears only for that operation type and only when StartTime passes
            // IsOraValorizzata. With both times it renders start, the 57004 joiner and end on one
            // row. With only a start it uses a different label and shows the start alone. With no
            // start, not even the separator is added.
            if (item.StartTime.IsOraValorizzata())
            {
                if (item.EndTime.IsOraValorizzata())
                {
                    builder.AddSeparatorRow();
                    builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56963)), Dialogs.FormatTime(item.StartTime) + StringResolver.Get(57004) + Dialogs.FormatTime(item.EndTime), false);
                }
                else
                {
                    builder.AddSeparatorRow();
                    builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56992)), Dialogs.FormatTime(item.StartTime), false);
                }
            }
        }
        builder.AddSeparatorRow();

        builder.AddIntRow(LocalizedText.GetTranslation(StringResolver.Get(57030)), item.PackageCount, false);
        builder.AddIntRow(LocalizedText.GetTranslation(StringResolver.Get(56918)), item.PieceCount, false);
        builder.AddDecimalRow(LocalizedText.GetTranslation(StringResolver.Get(56925)), item.Volume, 2, false);
        builder.AddDecimalRow(LocalizedText.GetTranslation(StringResolver.Get(56839)), item.LinearMeters, 2, false);

        // The whole block, including extra weight and the features row, is skipped when Weight is
        // zero, even if ExtraWeight is nonzero.
        if (item.Weight != 0m)
        {
            builder.AddSeparatorRow();
            // The joiner from 56706 is inserted only between labels of set flags. For example,
            // with First and Third set the text becomes label1 + joiner + label3. If no flag is
            // set, the features row is still added with an empty value.
            string text = "";
            if (item.FirstFeature)
            {
                text += LocalizedText.GetTranslation(StringResolver.Get(56898));
            }
            if (item.SecondFeature)
            {
                if (text.IsValorizzato())
                {
                    text += StringResolver.Get(56706);
                }
                text += LocalizedText.GetTranslation(StringResolver.Get(56709));
            }
            if (item.ThirdFeature)
            {
                if (text.IsValorizzato())
                {
                    text += StringResolver.Get(56706);
                }
                text += LocalizedText.GetTranslation(StringResolver.Get(56745));
            }
            builder.AddDecimalRow(LocalizedText.GetTranslation(StringResolver.Get(56798)), item.Weight, 2, true);
            if (item.ExtraWeight != 0m)
            {
                builder.AddDecimalRow(LocalizedText.GetTranslation(StringResolver.Get(56774)), item.ExtraWeight, 2, true);
            }
            builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56801)), text, true);
        }

        if (item.Vehicle.IsValorizzato())
        {
            builder.AddSeparatorRow();
            builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56585)), item.Vehicle, false);
        }

        // The stop's own status; the status argument gets its own row near the end.
        if (item.Status.IsValorizzata())
        {
            builder.AddSeparatorRow();
            builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56616)), item.Status, false);
        }

        builder.AddSeparatorRow();

        // Packagings are split by whether ConsegnatiRitirati equals the 56609 string, and Quantita
        // is summed on each side. For example, quantities 3 (matching), 2 and 4 (other) give rows
        // of 3 and 6. An empty list still yields two rows of 0, and a null list throws when
        // enumerated.
        if (kind == ReportKind.Detailed || kind == ReportKind.Complete)
        {
            int otherQuantity = 0;
            int matchingQuantity = 0;
            foreach (ImballaggioSupporto packaging in packagings)
            {
                if (packaging.ConsegnatiRitirati == StringResolver.Get(56609))
                {
                    matchingQuantity += packaging.Quantita;
                }
                else
                {
                    otherQuantity += packaging.Quantita;
                }
            }

            builder.AddIntRow(LocalizedText.GetTranslation(StringResolver.Get(56611)), matchingQuantity, false);
            builder.AddIntRow(LocalizedText.GetTranslation(StringResolver.Get(56662)), otherQuantity, false);
        }

        // This row appears only for Transfer. A categoryValue failing IsValorizzato shows the
        // 56679 placeholder. Otherwise the value is formatted as Header for the 57213 operation
        // type and as Item for any other type.
        if (kind == ReportKind.Transfer)
        {
            if (!categoryValue.IsValorizzato())
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56699)), LocalizedText.GetTranslation(StringResolver.Get(56679)), false);
            }
            else if (item.OperationType == StringResolver.Get(57213))
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56699)), Dialogs.FormatCategoryValue(SessionState.Category.Header, categoryValue), false);
            }
            else
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56699)), Dialogs.FormatCategoryValue(SessionState.Category.Item, categoryValue), false);
            }
        }

        // This row appears only for Complete, and it shows the same placeholder when distanceValue
        // is missing.
        if (kind == ReportKind.Complete)
        {
            if (!distanceValue.IsValorizzato())
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56457)), LocalizedText.GetTranslation(StringResolver.Get(56679)), false);
            }
            else
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56457)), Dialogs.FormatCategoryValue(SessionState.Category.Distance, distanceValue), false);
            }
        }

        // These rows appear only when OperationType equals the 56609 string, and each counter is
        // gated by its own ConfigStore mode. A zero counter shows the 56494 placeholder with the
        // flag set instead of the number 0.
        if (item.OperationType == StringResolver.Get(56609))
        {
            if (ConfigStore.FindPackagingMode() != ConfigStore.OptionLevel.None)
            {
                if (firstCounter != 0)
                {
                    builder.AddIntRow(LocalizedText.GetTranslation(StringResolver.Get(56507)), firstCounter, false);
                }
                else
                {
                    builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56507)), LocalizedText.GetTranslation(StringResolver.Get(56494)), true);
                }
            }

            if (ConfigStore.FindMaterialMode() != ConfigStore.OptionLevel.None)
            {
                if (secondCounter != 0)
                {
                    builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56538)), secondCounter.ToString(), false);
                }
                else
                {
                    builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56538)), LocalizedText.GetTranslation(StringResolver.Get(56494)), true);
                }
            }
        }

        // This block needs Detailed or Complete, the 56609 operation type, and a ServiceCode other
        // than the three excluded strings. Each of the four slots appears only with a positive
        // quantity: the label gets a slot suffix and the value is code + joiner + quantity, so
        // code X with quantity 5 gives X, joiner, 5. A note shows only after its slot's code row
        // and only when it passes IsValorizzato.
        if ((kind == ReportKind.Detailed || kind == ReportKind.Complete) && item.OperationType == StringResolver.Get(56609) && item.ServiceCode != StringResolver.Get(56525) && item.ServiceCode != StringResolver.Get(56512) && item.ServiceCode != StringResolver.Get(56515))
        {
            if (firstQuantity > 0)
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56518)) + StringResolver.Get(56562), firstCode + StringResolver.Get(57004) + firstQuantity, false);
                if (firstNote.IsValorizzato())
                {
                    builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56566)) + StringResolver.Get(56550), firstNote, false);
                }
            }

            if (secondQuantity > 0)
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56518)) + StringResolver.Get(56345), secondCode + StringResolver.Get(57004) + secondQuantity, false);
                if (secondNote.IsValorizzato())
                {
                    builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56566)) + StringResolver.Get(56349), secondNote, false);
                }
            }

            if (thirdQuantity > 0)
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56518)) + StringResolver.Get(56336), thirdCode + StringResolver.Get(57004) + thirdQuantity, false);
                if (thirdNote.IsValorizzato())
                {
                    builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56566)) + StringResolver.Get(56432), thirdNote, false);
                }
            }

            if (fourthQuantity > 0)
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56518)) + StringResolver.Get(60206), fourthCode + StringResolver.Get(57004) + fourthQuantity, false);
                if (fourthNote.IsValorizzato())
                {
                    builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(56566)) + StringResolver.Get(60198), fourthNote, false);
                }
            }
        }

        // This row needs Detailed or Complete and a FindModeB other than None. A missing reference
        // shows the 59742 text. Otherwise the reference is wrapped between the 59719 and 59539
        // pieces after a translated prefix.
        if ((kind == ReportKind.Detailed || kind == ReportKind.Complete) && ConfigStore.FindModeB() != ConfigStore.OptionLevel.None)
        {
            if (!reference.IsValorizzato())
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(59680)), LocalizedText.GetTranslation(StringResolver.Get(59742)), false);
            }
            else
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(59680)), LocalizedText.GetTranslation(StringResolver.Get(59721)) + StringResolver.Get(59719) + reference + StringResolver.Get(59539), false);
            }
        }

        // This row needs the 57213 operation type, Detailed or Complete, and a FindModeG other
        // than None. A sequence of 0 shows the placeholder rather than the number.
        if (item.OperationType == StringResolver.Get(57213) && (kind == ReportKind.Detailed || kind == ReportKind.Complete) && ConfigStore.FindModeG() != ConfigStore.OptionLevel.None)
        {
            if (sequence != 0)
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(59529)), sequence.ToString(), false);
            }
            else
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(59529)), LocalizedText.GetTranslation(StringResolver.Get(56679)), false);
            }
        }

        // When set, the status argument is always the last row, whatever the kind.
        if (status.IsValorizzata())
        {
            builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(59401)), status, false);
        }

        return builder.Rows;
    }

    /// <summary>
    /// The group, the status row and the operation type come from stopIds[0] alone, so an empty
    /// list throws ArgumentOutOfRangeException. All stops, the first included, feed the sums, and a
    /// repeated id is counted twice. Weight is not summed, and no packaging, counter, product or
    /// sequence rows are built.
    /// </summary>
    public static List<DetailRow> BuildPickLines(List<short> stopIds, ReportKind kind, string categoryValue, string distanceValue, string reference, string status)
    {
        AppFlow.OrderGroup group = AppFlow.GetGroup(stopIds[0]);
        AppFlow.ItemInfo item = AppFlow.GetItem(stopIds[0]);
        int packageCount = 0;
        int pieceCount = 0;
        decimal volume = 0m;
        decimal linearMeters = 0m;
        // For example, stops with 2 and 3 packages and volumes 1.25 and 0.5 give 5 packages and a
        // volume of 1.75.
        foreach (short stopId in stopIds)
        {
            AppFlow.ItemInfo current = AppFlow.GetItem(stopId);
            packageCount += current.PackageCount;
            pieceCount += current.PieceCount;
            volume += current.Volume;
            linearMeters += current.LinearMeters;
        }

        DetailRowBuilder builder = new DetailRowBuilder();
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(61959)), group.TripNumber, false);
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(61994)), group.DepotCode, false);
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(61970)), group.DepotDescription, false);
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(61962)), group.Key, true);
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(62199)), group.Kind, true);
        // Unlike in BuildOrderLines, the OperationKind row here is flagged true.
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(62040)), group.OperationKind, true);
        builder.AddSeparatorRow();

        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(62149)), group.StartTime, false);
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(62181)), group.EndTime, false);
        builder.AddSeparatorRow();

        builder.AddIntRow(LocalizedText.GetTranslation(StringResolver.Get(62153)), packageCount, false);
        builder.AddIntRow(LocalizedText.GetTranslation(StringResolver.Get(62173)), pieceCount, false);
        builder.AddDecimalRow(LocalizedText.GetTranslation(StringResolver.Get(62036)), volume, 2, false);
        builder.AddDecimalRow(LocalizedText.GetTranslation(StringResolver.Get(62114)), linearMeters, 2, false);

        // As in the single-stop report, the first stop's own status.
        if (item.Status.IsValorizzata())
        {
            builder.AddSeparatorRow();
            builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(62029)), item.Status, false);
        }
        builder.AddSeparatorRow();

        // This uses the same category logic as BuildOrderLines, but the operation type is compared
        // with the 61844 string.
        if (kind == ReportKind.Transfer)
        {
            if (!categoryValue.IsValorizzato())
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(62022)), LocalizedText.GetTranslation(StringResolver.Get(62050)), false);
            }
            else if (item.OperationType == StringResolver.Get(61844))
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(62022)), Dialogs.FormatCategoryValue(SessionState.Category.Header, categoryValue), false);
            }
            else
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(62022)), Dialogs.FormatCategoryValue(SessionState.Category.Item, categoryValue), false);
            }
        }

        // Here the missing-distance placeholder is uppercased before it is added.
        if (kind == ReportKind.Complete)
        {
            if (!distanceValue.IsValorizzato())
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(61846)), LocalizedText.GetTranslation(StringResolver.Get(62050)).ToUpper(), false);
            }
            else
            {
                builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(61846)), Dialogs.FormatCategoryValue(SessionState.Category.Distance, distanceValue), false);
            }
        }

        if (kind == ReportKind.Detailed || kind == ReportKind.Complete)
        {
            // The row appears only when FindModeB is Primary or Secondary, so any other level
            // leaves it out here, while BuildOrderLines only requires a level other than None.
            if (ConfigStore.FindModeB() == ConfigStore.OptionLevel.Primary || ConfigStore.FindModeB() == ConfigStore.OptionLevel.Secondary)
            {
                if (!reference.IsValorizzato())
                {
                    builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(61880)), LocalizedText.GetTranslation(StringResolver.Get(61874)), false);
                }
                else
                {
                    builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(61880)), LocalizedText.GetTranslation(StringResolver.Get(61869)) + StringResolver.Get(61915) + reference + StringResolver.Get(61918), false);
                }
            }
        }

        if (status.IsValorizzata())
        {
            builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(61904)), status, false);
        }

        return builder.Rows;
    }

    /// <summary>
    /// groupIndex indexes AppFlow.Groups directly, so an out-of-range index throws. The sums
    /// include cancelled items, while the two closing counts skip them.
    /// </summary>
    public static List<DetailRow> BuildSummaryLines(int groupIndex)
    {
        int packageCount = 0;
        int pieceCount = 0;
        decimal volume = 0m;
        decimal linearMeters = 0m;
        decimal weight = 0m;
        AppFlow.OrderGroup group = AppFlow.Groups[groupIndex];
        foreach (AppFlow.ItemInfo item in group.Items)
        {
            packageCount += item.PackageCount;
            pieceCount += item.PieceCount;
            volume += item.Volume;
            linearMeters += item.LinearMeters;
            weight += item.Weight;
        }

        DetailRowBuilder builder = new DetailRowBuilder();
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(61788)), group.TripNumber, false);
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(61746)), group.DepotCode, false);
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(61820)), group.DepotDescription, false);
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(61775)), group.Key, true);
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(61700)), group.Kind, true);
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(61704)), group.OperationKind, true);
        builder.AddSeparatorRow();
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(61892)), group.StartTime, false);
        builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(61723)), group.EndTime, false);
        builder.AddSeparatorRow();
        builder.AddIntRow(LocalizedText.GetTranslation(StringResolver.Get(61728)), packageCount, false);
        builder.AddIntRow(LocalizedText.GetTranslation(StringResolver.Get(61942)), pieceCount, false);
        builder.AddDecimalRow(LocalizedText.GetTranslation(StringResolver.Get(61922)), volume, 2, false);
        builder.AddDecimalRow(LocalizedText.GetTranslation(StringResolver.Get(61812)), linearMeters, 2, false);
        // The weight row is added only when the summed weight is nonzero.
        if (weight != 0m)
        {
            builder.AddSeparatorRow();
            builder.AddDecimalRow(LocalizedText.GetTranslation(StringResolver.Get(61807)), weight, 2, true);
        }

        // Only items that are not IsCancelled are counted, split by whether OperationType equals
        // the 61799 string. For example, three items with one cancelled give two counts that total
        // 2.
        int matchingCount = 0;
        int otherCount = 0;
        foreach (AppFlow.ItemInfo item in group.Items)
        {
            if (!item.IsCancelled)
            {
                if (item.OperationType == StringResolver.Get(61799))
                {
                    matchingCount++;
                }
                else
                {
                    otherCount++;
                }
            }
        }

        builder.AddSeparatorRow();
        builder.AddIntRow(LocalizedText.GetTranslation(StringResolver.Get(61593)), matchingCount, false);
        builder.AddIntRow(LocalizedText.GetTranslation(StringResolver.Get(61588)), otherCount, false);
        return builder.Rows;
    }
}

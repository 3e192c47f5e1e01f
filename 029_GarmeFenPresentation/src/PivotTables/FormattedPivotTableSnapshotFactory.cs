/*
 * Produces a FormattedPivotTableSnapshot from a cell-set snapshot: the raw snapshot is wrapped in
 * an adapter, checked for user messages, turned into a cell matrix by a matrix formatter made for
 * that snapshot and settings, and packed with the same formatter's table border.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.PivotTables;

public class FormattedPivotTableSnapshotFactory : IFormattedPivotTableSnapshotFactory
{
    private readonly IPivotTableMatrixFormatterFactory _matrixFormatterFactory;

    public FormattedPivotTableSnapshotFactory(IPivotTableMatrixFormatterFactory matrixFormatterFactory)
    {
        _matrixFormatterFactory = matrixFormatterFactory;
    }

    public FormattedPivotTableSnapshot Create(CellSetSnapshot snapshot, PivotTableSettings settings)
    {
        var adapter = new CellSetSnapshotAdapter(snapshot);
        return Create(adapter, settings);
    }

    public FormattedPivotTableSnapshot Create(ICellSetSnapshotAdapter snapshot, PivotTableSettings settings)
    {
        if (snapshot == null) { throw new ArgumentNullException(nameof(snapshot)); }
        var messages = CheckSnapshot(snapshot);
        var matrixFormatter = _matrixFormatterFactory.Create(snapshot, settings);
        var matrix = matrixFormatter.CreateMatrix(settings);
        // Null current members become empty text so the snapshot constructor accepts them, but a
        // null name still throws there.
        return new FormattedPivotTableSnapshot(snapshot.Name, snapshot.CurrentMembers ?? string.Empty, settings,
                                               messages, matrix, matrixFormatter.TableBorder());
    }

    private static IEnumerable<FormattedMessage> CheckSnapshot(ICellSetSnapshotAdapter snapshot)
    {
        // Both messages can appear, the no-data information first and the diagnosis warning
        // second; a snapshot with data and no diagnosis gets an empty list.
        var result = new List<FormattedMessage>();
        if (snapshot.IsEmpty)
        {
            result.Add(new FormattedMessage(MessageType.Information, CellSetResourceText.Label_NoData_Short,
                                            CellSetResourceText.Label_NoData));
        }

        if (snapshot.IsQueryRanDiagnosis)
        {
            result.Add(new FormattedMessage(MessageType.Warning,
                                            ResourceText.Warning_QueryDiagnosisOccurred_Short,
                                            ResourceText.Warning_QueryDiagnosisOccurred));
        }

        return result;
    }
}

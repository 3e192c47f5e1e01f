/*
 * Extension checks on a tabular model table: two report whether its partition collection passes
 * IsSingular with a first partition of a given source kind, and one reports whether anything in it
 * is visible.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Microsoft.AnalysisServices.Tabular;
using Pelvazo.Collections;

namespace ObmeDor.Ssas.Tabular.TabularModelUpdaters;

public static class TableExtensions
{
    public static bool IsSingleQueryPartitionSource(this Table table, [NotNullWhen(true)] out QueryPartitionSource? source)
    {
        // Clearing source first means every false return leaves it null, as NotNullWhen(true)
        // promises.
        source = null;
        // The && short-circuits, so Partitions[0] is read only after IsSingular passes.
        if (table.Partitions.IsSingular() && table.Partitions[0].SourceType == PartitionSourceType.Query &&
            table.Partitions[0].Source is QueryPartitionSource qps)
        {
            source = qps;
            return true;
        }

        return false;
    }

    public static bool IsSingleCalculatedPartitionSource(this Table table, [NotNullWhen(true)] out CalculatedPartitionSource? source)
    {
        source = null;
        if (table.Partitions.IsSingular() && table.Partitions[0].SourceType == PartitionSourceType.Calculated &&
            table.Partitions[0].Source is CalculatedPartitionSource cps)
        {
            source = cps;
            return true;
        }

        return false;
    }

    /// <summary>
    /// True if any column or measure is not hidden; a table with neither gives false.
    /// </summary>
    public static bool TableHasVisibleColumnsOrMeasures(this Table table) 
        => table.Columns.Any(c => !c.IsHidden) || 
           table.Measures.Any(m => !m.IsHidden);
}

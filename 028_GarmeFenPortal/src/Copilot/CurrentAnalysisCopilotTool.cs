/*
 * Turns the open analysis into data a copilot agent can read, through two tools. One tool returns
 * the serialized analysis definition. The other evaluates the resource and returns its results.
 * Results are flattened into one dictionary per distinct combination of row and column header
 * members. Each dictionary maps hierarchy captions to header paths and measure captions to
 * formatted values, and the list is encoded as TOON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToonNetSerializer;
using GarmeFen.Core.Copilot;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.CellSets.SerializationModel;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Portal.Copilot;

/// <summary>
/// Exposes the current analysis state and results as a tool for the copilot agent.
/// </summary>
public class CurrentAnalysisCopilotTool : IToolSource
{
    private ICellSetResourceViewState viewState;

    public CurrentAnalysisCopilotTool(ICellSetResourceViewState viewState)
    {
        this.viewState = viewState;
    }

    /// <summary>
    /// Returns a serializable snapshot of the currently open analysis.
    /// </summary>
    [CopilotTool("Get the full state of the currently opened analysis resource.")]
    public GarmeFen.Resources.CellSets.SerializationModel.Analysis GetCurrentAnalysisState()
    {
        // The cast throws if the open resource is not an Analysis;
        // ReportingCopilotProvider.IsAvailable only reports true for that resource type.
        return AnalysisConverter.ToSerializedAnalysis((GarmeFen.Resources.CellSets.Analysis)viewState.Resource);
    }

    [CopilotTool("Get the results data for the currently opened analysis resource.")]
    public string GetCurrentAnalysisResults() => EvaluateToRows(viewState.Resource);

    /// <summary>
    /// The resource's results as the model reads them: unpivoted rows in TOON.
    /// </summary>
    internal static string EvaluateToRows(GarmeFen.Resources.CellSets.CellSetResource resource)
    {
        CellSetSnapshot snapshot = resource.CreateEvaluator().Evaluate();
        // With no snapshot the tool still returns valid TOON, holding one message string instead
        // of rows.
        if (snapshot is null)
            return ToonNet.Encode(new [] { "No results available." });

        return ToonNet.Encode(BuildUnpivotedRows(snapshot));
    }

    internal static List<Dictionary<string, string>> BuildUnpivotedRows(CellSetSnapshot snapshot)
    {
        // Maps each distinct hierarchy used by a member node in either tree to its caption, or to
        // a generic label when the snapshot has none; these captions become the record keys for
        // header paths.
        Dictionary<string, string> columnNames = snapshot.ColumnTree.PreOrder.Concat(snapshot.RowTree.PreOrder)
            .Where(n => n.HasMember())
            .Select(n => n.NodeValue.Member.Hierarchy)
            .NotNull()
            .Distinct()
            .ToDictionary(h => h, h => snapshot.GetHierarchyCaption(h) ?? QueryPartText.Tooltip_DynamicDimensionality);

        List<Dictionary<string, string>> rows = [ ];
        // Pairs each visible row with each visible column and keeps the non-aggregate member nodes
        // of both reversed ancestries, grouped by hierarchy, with measures left out. Cells whose
        // headers end on the same members are then merged, so several measure columns for one row
        // become one record.
        foreach (var row in snapshot.VisibleRowNodes.SelectMany(row => snapshot.VisibleColumnNodes.Select(col => new Cell(
            new PathTuple(
                row.Ancestry().Reverse().Concat(col.Ancestry().Reverse())
                    .Where(n => n.HasMember() && !(n.IsAggregate()))
                    .Select(n => n.NodeValue).GroupBy(n => n.Member.Hierarchy)
                    .Where(h => h.Key != "[Measures]")),
            snapshot.BuildCellAddress(col, row)
            ))).GroupBy(cell => cell.HeaderTuple))
        {
            Dictionary<string, string> record = [];
            // Write headers for each
            foreach (var hierachyPath in row.Key.HierarchyPaths)
            {
                // Members Europe and France of a hierarchy captioned Region, in that order, give
                // record["Region"] = "Europe > France".
                record[columnNames[hierachyPath.Key]] = hierachyPath.Select(n => n.Caption).Join(" > ");
            }
            foreach (var dataCell in row)
            {
                // Each value goes under its measure's caption, and cells without a measure share
                // the key "Value"; empty cells add no key, so records can differ in their keys.
                string valueColumn = dataCell.CellAddress.Members.FirstOrDefault(m => m.IsMeasure())?.Caption ?? "Value";
                var cell = snapshot.Cell(dataCell.CellAddress);
                if (cell?.HasContent == true)
                    record[valueColumn] = cell.Content.FormattedValue;
            }
            rows.Add(record);
        }
        return rows;
    }

    private record Cell(PathTuple HeaderTuple, CellAddress CellAddress);

    private record PathTuple(IEnumerable<IGrouping<string, PartialTupleTreeNodeInfo>> HierarchyPaths)
    {
        /// <summary>
        /// XOR of the last member per hierarchy makes equal sequences hash alike; Equals then also
        /// checks their order.
        /// </summary>
        public override int GetHashCode() => HierarchyPaths.Aggregate(17, (current, path)
            => current ^ path.Last().Member.GetHashCode());

        public virtual bool Equals(PathTuple? other) => other is not null && HierarchyPaths
            .Select(h => h.Last().Member).SequenceEqual(other.HierarchyPaths.Select(h => h.Last().Member));
    }
}

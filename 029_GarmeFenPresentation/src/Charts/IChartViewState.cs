using System;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Presentation.Charts.Commands;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Presentation.Charts;

public interface IChartViewState : ICellSetAppearance
{
    [NotNull]
    CellSetResource ResourceInstance { get; }
    [NotNull]
    Theme ResourceTheme { get; }
    /// <summary>
    /// May be null, so callers must check it before reading chart data.
    /// </summary>
    [CanBeNull]
    ICellSetSnapshot Snapshot { get; }
    bool IsVisible { get; }
    bool CanEdit { get; }
    bool CanDistribute { get; }
    bool IsInPrintDesignMode { get; }
    LegendPlacement LegendPlacement { get; }

    /// <summary>
    /// A null evaluator factory is accepted by the contract.
    /// </summary>
    void UpdateSnapshot([CanBeNull] ICellSetEvaluatorFactory cellSetEvaluatorFactory);

    /// <summary>
    /// Returns the Tuple represented by the specified chart node.
    /// </summary>
    /// <param name="nodeSelection">Represents a node on the Chart.</param>
    /// <returns>Return a Pelvazo tuple.</returns>
    [CanBeNull]
    IPelvazoTuple GetTuple([CanBeNull] ChartNodeSelection? nodeSelection);
}

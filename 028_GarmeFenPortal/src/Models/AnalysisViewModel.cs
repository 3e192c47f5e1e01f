using System.Collections.Generic;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Presentation.Charts;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Models;

/// <inheritdoc cref="Analysis"/>
public class AnalysisViewModel : ResourceViewModel
{
    /// <summary>
    /// The current client-side selections of the pivot table. This is saved on the
    /// server, and may not always be set.
    /// </summary>
    public ClientSelections Selections;

    /// <summary>
    /// The pivot table viewmodel.
    /// </summary>
    public PivotTableViewModel PivotTableViewModel;

    /// <summary>
    /// This does not have a JSON type equivalent in JavaScript/TypeScript.
    /// </summary>
    public IFormattedChartSnapshot ChartSnapshot;

    /// <inheritdoc/>
    public string TitleHtml;

    /// <inheritdoc cref="Analysis.LocalTheme"/>
    public bool IsThemed;

    /// <summary>
    /// The list of drill targets available to this analysis.
    /// </summary>
    public IEnumerable<ResourceLink> DrillTargets;

    /// <summary>
    /// Should slicers be shown inline with the view? This is true if the resource has any entry components, AND
    /// it has a ShowSlicersInline property set to true.
    /// </summary>
    public bool ShowSlicersInline;

    /// <summary>
    /// Should this <see cref="Analysis"/>'s <see cref="QueryMethod"/> be switched to
    /// detail record after the next click? If true, then single-clicking a cell with only one token on the
    /// row-header, column-header, and value dimensions will immediately drill-through as a details report.
    /// Combined with <see cref="DrillLocation.Unspecified"/>, this allows the
    /// viewer to select a single intersection to extract details about it in the <see cref="Report"/> in the
    /// <see cref="DrillLocation.SameWindow"/>.
    /// </summary>
    public bool DefaultDetailReportDrillThrough;

    /// <summary>
    /// The view state key ties this model back to the server-side analysis view state; Selections
    /// may be unset, so the client must allow for that.
    /// </summary>
    public AnalysisViewModel(string viewStateKey) : base(viewStateKey)
    {
    }
}

/*
 * Builds summaries for drill-through cell sets through the shared cell-set summary builder. The
 * drill-through query builder is supplied as the query-section builder, and the result reports no
 * drill-through targets.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Models.Summaries;
using GarmeFen.Resources.CellSets;
using Pelvazo.Web.Core.Models.Summaries;

namespace GarmeFen.Portal.Models;

[ImplementationFor(typeof(DrillThroughCellSet))]
internal class DrillThroughCellSetSummaryBuilder : CellSetResourceSummaryBuilder<DrillThroughCellSet>
{
    /// <summary>
    /// Takes the concrete DrillThroughQuerySummaryBuilder rather than the generic interface and
    /// passes it to the base as its query-section builder.
    /// </summary>
    public DrillThroughCellSetSummaryBuilder(
        IResourceNodeFactory resourceNodeFactory, IResourcePropertiesSummaryBuilder propertiesBuilder, ICubeConnectionInfoSummaryBuilder connectionInfoBuilder, ITitleSummaryBuilder titleSummaryBuilder, DrillThroughQuerySummaryBuilder drillThroughQuerySummaryBuilder, IResourceReferenceSummaryBuilder resourceReferenceSummaryBuilder, IChartSettingsSummaryBuilder chartSettingsSummaryBuilder, IPivotTableSettingsSummaryBuilder pivotTableSettingsSummaryBuilder, IPrintOptionsSummaryBuilder printOptionsSummaryBuilder, ThemeSummaryBuilder themeSummaryBuilder)
        : base(resourceNodeFactory, propertiesBuilder, connectionInfoBuilder, titleSummaryBuilder, drillThroughQuerySummaryBuilder, resourceReferenceSummaryBuilder, chartSettingsSummaryBuilder, pivotTableSettingsSummaryBuilder, printOptionsSummaryBuilder, themeSummaryBuilder)
    {
    }

    protected override IReadOnlyList<IResourceReference> GetDrillThroughTargets(DrillThroughCellSet cellSet, ISummaryResourceProvider resourceProvider)
    {
        // An empty list makes the base skip the drill-through targets row, because its count check
        // needs at least one target.
        return System.Array.Empty<IResourceReference>();
    }
}

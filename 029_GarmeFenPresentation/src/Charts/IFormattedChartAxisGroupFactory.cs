/*
 * Creates a formatted chart axis group from a chart axis group.
 */
using GarmeFen.Resources.Charts;

namespace GarmeFen.Presentation.Charts;

public interface IFormattedChartAxisGroupFactory
{
    FormattedChartAxisGroup Create(ChartAxisGroup axisGroup);
}

/*
 * Creates a formatted chart axis from a chart axis definition.
 */
using GarmeFen.Resources.Charts;

namespace GarmeFen.Presentation.Charts;

public interface IFormattedChartAxisFactory
{
    FormattedChartAxis Create(ChartAxis axis);
}

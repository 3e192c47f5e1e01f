/*
 * Returns the formatted chart snapshot for a chart.
 */
namespace GarmeFen.Presentation.Charts;

public interface IChartSnapshotFormatter
{
    IFormattedChartSnapshot GetChartSnapshot();
}

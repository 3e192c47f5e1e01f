/*
 * Generates a formatted chart snapshot, optionally forcing a query.
 */
using GarmeFen.Presentation.Charts;

namespace GarmeFen.Portal.Models;

public interface IChartSnapshotGenerator
{
    IFormattedChartSnapshot Generate(bool forceQuery);
}

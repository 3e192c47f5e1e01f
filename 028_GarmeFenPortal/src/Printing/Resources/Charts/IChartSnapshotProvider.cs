/*
 * Exposes a formatted chart snapshot as a read-only property.
 */
using GarmeFen.Core;
using GarmeFen.Presentation.Charts;

namespace GarmeFen.Portal.Printing.Resources.Charts
{
	public interface IChartSnapshotProvider
	{
		IFormattedChartSnapshot ChartSnapshot { get; }
	}
}

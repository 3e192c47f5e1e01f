/*
 * Maps the available space in pixels to the size a chart gets.
 */
using GarmeFen.Core;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.Charts
{
	public interface IChartSizeCalculator
    {
		Size<Pixels> GetSize(Size<Pixels> availableSpace);
    }
}

/*
 * Measures a title's height without taking any input.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Phantom.Measurer
{
    public interface ITitleMeasurer
    {
		Pixels MeasureTitleHeight();
	}
}

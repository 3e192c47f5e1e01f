/*
 * Builds the slicer print view model; it takes no arguments.
 */
using GarmeFen.Core;

namespace GarmeFen.Portal.Printing.Resources.Slicers
{
	public interface ISlicerPrintViewModelBuilder
    {
		SlicerPrintViewModel Build();
    }
}

/*
 * Contract for building the view model used to print a slicer.
 */
namespace GarmeFen.Portal.Printing.Resources.Slicers
{
    public interface ISlicerPrintViewModelBuilder
    {
        SlicerPrintViewModel Build();
    }
}

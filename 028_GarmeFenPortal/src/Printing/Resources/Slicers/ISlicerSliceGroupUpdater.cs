/*
 * Contract for updating all slice groups of a given slicer.
 */
using GarmeFen.Resources.Slicers;

namespace GarmeFen.Portal.Printing.Resources.Slicers
{
    public interface ISlicerSliceGroupUpdater
    {
        void UpdateAll(Slicer slicer);
    }
}

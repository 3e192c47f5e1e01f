/*
 * Updates all slice groups of the given slicer.
 */
using GarmeFen.Core;
using GarmeFen.Resources.Slicers;

namespace GarmeFen.Portal.Printing.Resources.Slicers
{
	public interface ISlicerSliceGroupUpdater
    {
		void UpdateAll(Slicer slicer);
    }
}

/*
 * Refreshes a slicer's available slice groups from its own connection. It then populates each
 * group by its dimensionality on that same connection, so the groups populated are those present
 * after the refresh.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Printing.Resources.Slicers
{
    [SingleInstance(As = new[] { typeof(ISlicerSliceGroupUpdater) })]
    public class SlicerSliceGroupUpdater : ISlicerSliceGroupUpdater
    {
        public void UpdateAll(Slicer slicer)
        {
            slicer.UpdateAvailableSliceGroups(slicer.Connection.ToEnumerable());

            slicer.SliceGroups.ForEach(g => {
                slicer.PopulateSliceGroup(slicer.Connection, g.Dimensionality);
            });
        }
    }
}

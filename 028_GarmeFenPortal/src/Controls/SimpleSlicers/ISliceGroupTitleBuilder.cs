/*
 * Builds the display title for a slice group, using the slicer query and the cube definition.
 */
using GarmeFen.Resources.Slicers;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Portal.Controls.SimpleSlicers
{
    public interface ISliceGroupTitleBuilder
    {
        string Title(SliceGroup sliceGroup, SlicerQuery query, ICubeDefinition cubeDef);
    }
}

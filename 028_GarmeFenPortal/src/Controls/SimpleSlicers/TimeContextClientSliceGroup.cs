/*
 * A drop-down tree client slice group with no behaviour of its own: its selections, toggled chains
 * and population all come from DropDownTreeClientSliceGroup, and its constructor forwards its
 * arguments unchanged.
 */
using System;
using Pelvazo.Attributes;
using GarmeFen.Resources.Slicers;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Portal.Controls.SimpleSlicers
{
    public class TimeContextClientSliceGroup : DropDownTreeClientSliceGroup
    {
        [ForXmlSerializationOnly]
        public TimeContextClientSliceGroup(){}
        public TimeContextClientSliceGroup(
            DropDownTreeSliceGroup group,
            Guid                   slicerResourceId,
            SlicerQuery            query,
            ICubeDefinition        cubeDef,
            ISliceCaptionGenerator captionGenerator
        ) : base(group, slicerResourceId, query, cubeDef, captionGenerator)
        {
        }
    }
}

/*
 * Client form of a drop-down tree slice group with a single selection. The group's one selected
 * chain, if any, is the only toggled chain used to mark nodes. The chains the client has marked
 * are written back through UpdateSelections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Portal.Controls.SimpleSlicers
{
    public class DropDownTreeClientSliceGroup : TreeClientSliceGroup
    {
        [ForXmlSerializationOnly]
        public             DropDownTreeClientSliceGroup(){}
        public DropDownTreeClientSliceGroup(
            DropDownTreeSliceGroup group,
            Guid                   slicerResourceId,
            SlicerQuery            query,
            ICubeDefinition        cubeDef,
            ISliceCaptionGenerator captionGenerator
        ) : base(group, slicerResourceId, query, cubeDef, captionGenerator)
        {
        }

        /// <summary>
        /// Maybe turns a possibly absent selected chain into a sequence of zero or one element, so
        /// the set is empty when nothing is selected and never holds more than one chain.
        /// </summary>
        protected override HashSet<MemberChain> GetToggledMemberChains(TreeSliceGroup group)
        {
            return ((DropDownTreeSliceGroup)group).SelectedSliceMemberChain
                .Maybe()
                .ToHashSet();
        }

        /// <summary>
        /// Passes every chain found on marked selectable nodes, which on the client side may be
        /// more than one.
        /// </summary>
        public override void UpdateGroupSelections(SliceGroup group, ICubeDefinition cubeDef, MdxQuery query)
        {
            ((DropDownTreeSliceGroup)group).UpdateSelections(ToggledMemberChains(cubeDef, query));
        }
    }
}

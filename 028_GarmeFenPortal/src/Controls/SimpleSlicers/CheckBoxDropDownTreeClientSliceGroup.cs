/*
 * Converts a check-box drop-down tree slice group into its client form. It carries the group's
 * base selection state into SliceData and writes that state back together with the toggled member
 * chains read from the client tree. Both the constructor and Populate copy the state only after
 * the base class has set up SliceData.
 */
using System;
using Pelvazo.Attributes;
using GarmeFen.Resources.Slicers;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Portal.Controls.SimpleSlicers
{
    public class CheckBoxDropDownTreeClientSliceGroup : TreeClientSliceGroup
    {
        [ForXmlSerializationOnly]
        public          CheckBoxDropDownTreeClientSliceGroup(){}
        public CheckBoxDropDownTreeClientSliceGroup(
            CheckBoxDropDownTreeSliceGroup group,
            Guid                           slicerResourceId,
            SlicerQuery                    query,
            ICubeDefinition                cubeDef,
            ISliceCaptionGenerator         captionGenerator
        ) : base(group, slicerResourceId, query, cubeDef, captionGenerator)
        {
            // Runs after the base constructor has created SliceData, so the assignment has an
            // object to write to.
            PopulateFromCheckBoxDropDownGroup(group);
        }

        public override void Populate(SliceGroup group, SlicerQuery query, ICubeDefinition cubeDef)
        {
            base.Populate(group, query, cubeDef);

            // Must come after base.Populate, because that call replaces SliceData with a new
            // instance whose BaseSelectionState is false; calling it earlier would lose the value.
            PopulateFromCheckBoxDropDownGroup((CheckBoxDropDownTreeSliceGroup)group);
        }

        private void PopulateFromCheckBoxDropDownGroup(CheckBoxDropDownTreeSliceGroup group)
        {
            SliceData.BaseSelectionState = group.BaseSelectionState;
        }

        /// <summary>
        /// The cast throws InvalidCastException for any other SliceGroup type. The chains passed
        /// are those of selectable nodes marked as not inheriting selection.
        /// </summary>
        public override void UpdateGroupSelections(SliceGroup group, ICubeDefinition cubeDef, MdxQuery query)
        {
            ((CheckBoxDropDownTreeSliceGroup)group).UpdateSelections(
                SliceData.BaseSelectionState,
                ToggledMemberChains(cubeDef, query)
            );
        }
    }
}

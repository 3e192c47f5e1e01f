using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.ClientControls.Menus;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls.SimpleSlicers
{
	/// <summary>
	/// Slice group client model for a checkbox slice group.
	/// </summary>
	public class CheckBoxClientSliceGroup : ClientSliceGroup
	{
		public List<PelvazoOptionItem> Slices { get; set; }

		/// <summary>
		/// If false, none of the slices are selected.  If true, all are.
		/// </summary>
		public bool BaseSelectionState { get; set; }
		/// <summary>
		/// If false and BaseSelectionState is false, the toggled slices are the unavailable slices on this dimension.
		/// If false and BaseSelectionState is true, the toggled slices are the available slices on this dimension.
		/// If true and BaseSelectionState is false, the toggled slices are the **available** slices on this dimension.
		/// If true and BaseSelectionState is true, the toggled slices are the **unavailable** slices on this dimension.
		/// 
		/// In other words, if this is false, it doesn't matter what BaseSelectionState is.
		/// If this is true, it just indicates that the opposite of BaseSelectionState is true for the available slices and false for the unavailable slices.	
		/// </summary>
		public bool UnavailableSlicesAreToggled { get; set; }

		[ForXmlSerializationOnly]
		public CheckBoxClientSliceGroup()
		{
		}

		public CheckBoxClientSliceGroup(CheckBoxSliceGroup group, Guid slicerResourceId, SlicerQuery query, ICubeDefinition cubeDef, ISliceCaptionGenerator captionGenerator)
			: base(group, slicerResourceId)
		{
			Slices = new List<PelvazoOptionItem>();
			Caption = SliceGroupTitleBuilder.BuildTitle(group, query, cubeDef);
			Label = group.Label ?? SliceGroupTitleBuilder.BuildTitle(group, query, cubeDef);
			Description = group.Description;
			Summary = group.GetSelectedSlicesCaption(cubeDef, query, captionGenerator);
		}

		public override void Populate(SliceGroup group, SlicerQuery query, ICubeDefinition cubeDef)
		{
			PopulateFromCheckBoxGroup((CheckBoxSliceGroup)group, query, cubeDef);
		}

		private void PopulateFromCheckBoxGroup(CheckBoxSliceGroup checkBoxGroup, SlicerQuery query, ICubeDefinition cubeDef)
		{
			BaseSelectionState = checkBoxGroup.BaseSelectionState;
			// True when some toggled slice is not among the available slices, so the client can
			// tell that selections exist outside the listed items.
			UnavailableSlicesAreToggled = checkBoxGroup.ToggledSlices.Any(s => !checkBoxGroup.AvailableSlices.Contains(s));
			// Each item's IdSuffix is its index in AvailableSlices, and Value is the tuple key
			// that UpdateGroupSelections parses back. The disabled limit item, if any, is always
			// last.
			Slices = checkBoxGroup.AvailableSlices.Select((s, i) => new CheckBoxMenuItem
			{
				Name = typeof(CheckBoxMenuItem),
				IdSuffix = i.ToPlainString(),
				Enabled = true,
				Size = OptionItemSize.VerySmall,
				Value = BuildTupleKey(s),
				Text = s.GetTupleCaption(query, cubeDef),
				Checked = checkBoxGroup.IsSelected(s)
			}).Concat(SliceLimitExceededItem(checkBoxGroup)).ToList();
		}

		public override void UpdateGroupSelections(SliceGroup group, ICubeDefinition cubeDef, MdxQuery query)
		{
			// This is an exact type match, so groups of a derived type are rejected here even
			// though the cast would succeed.
			if (group == null || group.GetType() != typeof(CheckBoxSliceGroup))
			{
				throw new ArgumentException("Can only update " + typeof(CheckBoxSliceGroup).Name + " slice groups.", nameof(group));
			}

			UpdateCheckBoxGroupSelections(group, cubeDef, query);
		}

		private void UpdateCheckBoxGroupSelections(SliceGroup group, ICubeDefinition cubeDef, MdxQuery query)
		{
			((CheckBoxSliceGroup)group).SetSelections(BaseSelectionState, Slices.Where(s => BaseSelectionState ^ s.Checked).Select(s => BuildTupleFromKey(s.Value, cubeDef, query)));
		}

		private static string BuildTupleKey(PelvazoTuple tuple)
		{
			if (tuple == null)
			{
				return null;
			}
			else
			{
				// Member unique names are joined with MemberSeparator. For example, members
				// "[A].[x]" and "[B].[y]" give "[A].[x]]|[[B].[y]". BuildTupleFromKey splits on
				// the same separator to recover them.
				return tuple.Members.Select(m => m.UniqueName).Join(MemberSeparator);
			}
		}

		private static PelvazoTuple BuildTupleFromKey(string tupleKey, ICubeDefinition cubeDef, MdxQuery query)
		{
			// A null or empty key, such as the one on the limit item, maps to a null tuple instead
			// of a lookup.
			if (!tupleKey.IsNotEmpty())
			{
				return null;
			}
			else
			{
				return new PelvazoTuple(tupleKey.Split(MemberSeparator).Select(m => GarmeFen.Resources.Query.QueryHelper.GetPelvazoMember(m, cubeDef, query)));
			}
		}
	}
}

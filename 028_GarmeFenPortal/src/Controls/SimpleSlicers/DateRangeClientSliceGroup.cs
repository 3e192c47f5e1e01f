/*
 * Turns a server-side date range slice group into a client model and back again. The constructor
 * records the current from and to members as unique-name keys, along with their captions and the
 * group titles. Populate fills the list of date options the client can choose from.
 * UpdateGroupSelections turns the keys the client sends back into members and writes them onto the
 * server-side group. A member's unique name is its key, so the same string serves as each option's
 * Value and as FromSlice or ToSlice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Helpers.OptionItems;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Slicers;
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
	/// Slice group client model for a date range slice group.
	/// </summary>
	public class DateRangeClientSliceGroup : ClientSliceGroup
	{
		public List<PelvazoOptionItem> Slices { get; set; }

		/// <summary>
		/// Unique names of the selected start and end members, or null when the group has no member
		/// for that end.
		/// </summary>
		public string FromSlice { get; set; }
		public string ToSlice { get; set; }
		public string FromSliceCaption { get; set; }
		public string ToSliceCaption { get; set; }

		public DateRangeClientSliceGroup() { }

		public DateRangeClientSliceGroup(DateRangeSliceGroup group, Guid slicerResourceId, SlicerQuery query, ICubeDefinition cubeDef, ISliceCaptionGenerator captionGenerator)
			: base(group, slicerResourceId)
		{
			Slices = new List<PelvazoOptionItem>();

			FromSlice = BuildMemberKey(group.FromDate);
			ToSlice = BuildMemberKey(group.ToDate);
			FromSliceCaption = group.FromCaption(captionGenerator);
			ToSliceCaption = group.ToCaption(captionGenerator);
			Caption = SliceGroupTitleBuilder.BuildTitle(group, query, cubeDef);
			Label = group.Label ?? SliceGroupTitleBuilder.BuildTitle(group, query, cubeDef);
			Description = group.Description;
			Summary = group.GetSelectedSlicesCaption(cubeDef, query, captionGenerator);
		}

		public override void Populate(SliceGroup group, SlicerQuery query, ICubeDefinition cubeDef)
		{
			// A group of any other type fails this cast and throws InvalidCastException, whereas
			// UpdateGroupSelections reports an ArgumentException.
			PopulateFromDateRangeGroup((DateRangeSliceGroup)group, query, cubeDef);
		}
		private void PopulateFromDateRangeGroup(DateRangeSliceGroup group, SlicerQuery query, ICubeDefinition cubeDef)
		{
			// The index i becomes the option id suffix, so ids follow the order of group.Slices.
			// If the group's slice limit was exceeded, one disabled option is added after the
			// dates.
			Slices = group.Slices.Select((s, i) => new DateRangeSlicerOptionItem
			{
				Name = typeof(PelvazoOptionItem),
				IdSuffix = i.ToPlainString(),
				Enabled = true,
				Value = BuildMemberKey(s),
				Text = QueryPart.UniqueNameToCaption(s.UniqueName, cubeDef, query),
				Size = OptionItemSize.VerySmall,
				DateValue = s.DateValue
			}).Concat(SliceLimitExceededItem(group)).ToList();
		}

		private static string BuildMemberKey(IPelvazoMember member)
		{
			if (member == null)
			{
				return null;
			}
			else
			{
				return member.UniqueName;
			}
		}

		public override void UpdateGroupSelections(SliceGroup group, ICubeDefinition cubeDef, MdxQuery query)
		{
			// A null group also fails this pattern and throws.
			if (!(group is DateRangeSliceGroup drg))
			{
				throw new ArgumentException("Can only update " + typeof(DateRangeSliceGroup).Name + " slice groups.", nameof(group));
			}

			// The all-dates key is not looked up in the cube and is built directly as a member
			// with an empty caption. ToSlice has no such case and is always resolved through
			// QueryHelper.
			IPelvazoMember fromDate = (FromSlice == DateRangeSliceGroup.AllDatesUniqueName)
				? new PelvazoMember(DateRangeSliceGroup.AllDatesUniqueName, string.Empty) : QueryHelper.GetPelvazoMember(FromSlice, cubeDef, query);
			drg.SetSelections(fromDate, QueryHelper.GetPelvazoMember(ToSlice, cubeDef, query));
		}
	}
}

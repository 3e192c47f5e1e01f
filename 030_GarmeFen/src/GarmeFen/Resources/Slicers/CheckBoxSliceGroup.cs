using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.SchemaRemapping;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.Slicers
{
	[Serializable]
	public class CheckBoxSliceGroup : TupleListSliceGroup
	{
		public override SliceGroupTypes SliceGroupType
		{
			get { return SliceGroupTypes.CheckBox; }
		}
		
		/// <summary>
		/// List of slices that are toggled, meaning they are on if the BaseSelectionState is false,
		/// or off if the BaseSelectionState is true. This is an alternative and (hopefully) smaller representation
		/// of the selected slices, which would just be all available slices if BaseSelectionState is false,
		/// or no slices if BaseSelectionState is true.
		/// </summary>
		public HashSet<PelvazoTuple> ToggledSlices { get; set; }
		
		/// <summary>
		/// If false, no slices are selected except the toggled ones.
		/// If true, all slices are selected except the toggled ones.
		/// Choice of BaseSelectionState should be whichever option leads to fewer toggled slices.
		/// </summary>
		public bool BaseSelectionState { get; set; }
		
		public override bool HasSelection
		{
			get { return !NothingSelected; }
		}
		private bool NothingSelected
		{
			// True with base off and no toggles; a base of on never counts as empty, even when no
			// slices exist.
			get { return !BaseSelectionState && ToggledSlices.None(); }
		}
		private bool AllSelected
		{
			get { return BaseSelectionState && ToggledSlices.None(); }
		}

		public CheckBoxSliceGroup()
		{
			ToggledSlices = new HashSet<PelvazoTuple>();
		}
		public CheckBoxSliceGroup(ICubeDefinition cubeDef, IEnumerable<string> dimensionality, IEnumerable<PelvazoTuple> slices, string label = null, string description = null)
			: base(cubeDef, dimensionality, slices)
		{
			// Default to all members selected
			ToggledSlices = new HashSet<PelvazoTuple>();
			// The argument is unused here, so passing this is enough to select every slice.
			ResetSelections(() => this);
			Label = label;
			Description = description;
		}

		public bool IsSelected(PelvazoTuple tuple)
		{
			// XOR: a toggled slice takes the opposite of the base, e.g. base true plus toggled
			// gives not selected.
			return BaseSelectionState ^ ToggledSlices.Contains(tuple);
		}

		public override void CopyStateFrom(SliceGroup other)
		{
			other.IfIs<CheckBoxSliceGroup>(cb =>
			{
				this.BaseSelectionState = cb.BaseSelectionState;
				// Copies the other group's toggles into this set; groups of other types are
				// ignored, leaving this state as is.
				this.ToggledSlices.Init(cb.ToggledSlices);
			});
		}

		public override void ResetSelections(Func<SliceGroup> getPopulated)
		{
			// Default to selecting all slices
			BaseSelectionState = true;
			ToggledSlices.Clear();
		}

		public override ISet GetFilterSet(SlicerQuery query, ICubeDefinition cubeDef)
		{
			// Invalid toggles are dropped first, so they never reach the filter and AllSelected or
			// NothingSelected reflects only valid slices.
			RemoveInvalidSelections(cubeDef, query);
			var sets = query.SliceGroupSets(Dimensionality).ToArray();

			// Only each tuple's first member is used, so this assumes one-member tuples.
			var selectedTuples = ToggledSlices.Select(s => new MemberChain(s.Members.First()));

			var selectionTree = SelectionTreeBuilder.BuildSelectionTree(BaseSelectionState, selectedTuples);

			return new MultiSelectTreeSlicerFilterBuilder().BuildFilterSet(cubeDef, sets, selectionTree);
		}

		[XmlIgnore]
		protected override IEnumerable<IRemappableSchemaObject> SelectionSchemaObjects
		{
			get { return RemappableSchemaObjectGenerator.GetSchemaObjects(ToggledSlices, SchemaObjectUsages.Tuple); }
		}

		[XmlIgnore]
		protected override IEnumerable<GarmeFen.Core.Uniques.IRemappableReference> SelectionQueryPartIdentifiers
		{
			get { return QueryPartReferenceGenerator.GetQueryPartReferences(ToggledSlices); }
		}

		public override IEnumerable<GarmeFen.Core.Resources.IResourceReference> GetResourceReferences()
		{
			return ResourceReferenceFinder.GetResourceReferences(ToggledSlices);
		}

		public override void RemoveInvalidSelections(ICubeDefinition cubeDef, MdxQuery query)
		{
			// A tuple is dropped if any of its members is invalid; this changes the stored state,
			// not just the result.
			ToggledSlices.RemoveWhere(s => s.Members.Any(m => IsInvalidSelection(m, cubeDef, query)));
		}

		public override string GetSelectedSlicesCaption(ICubeDefinition cubeDefinition, SlicerQuery slicerQuery, ISliceCaptionGenerator captionGenerator)
		{
			RemoveInvalidSelections(cubeDefinition, slicerQuery);

			return this.AllSelected ? SlicerText.Label_AllSelected
					: this.NothingSelected ? SlicerText.Label_NoSliceSelected
					: this.BaseSelectionState ? SlicerText.Label_MultiSelect
					: SlicesCaption(ToggledSlices, captionGenerator);
		}
		public override IEnumerable<string> KnownFilterCaptions(ICubeDefinition cubeDefinition, SlicerQuery query, ISliceCaptionGenerator captionGenerator)
		{
			RemoveInvalidSelections(cubeDefinition, query);

			return this.AllSelected ? new[] { SlicerText.Label_AllSelected }
					: this.NothingSelected ? new[] { SlicerText.Label_NoSliceSelected }
					: this.BaseSelectionState ? new string[0]
					: SliceCaptions(ToggledSlices, captionGenerator);
		}

		private static string SlicesCaption(IEnumerable<PelvazoTuple> slices, ISliceCaptionGenerator captionGenerator)
		{
			return SliceCaptions(slices, captionGenerator).Join(", ");
		}

		private static IEnumerable<string> SliceCaptions(IEnumerable<PelvazoTuple> slices, ISliceCaptionGenerator captionGenerator)
		{
			// Single throws for multi-member tuples; a null caption becomes an empty string, so
			// list entries stay aligned.
			return slices.Select(s => s.Members.Single())
					.Select(member => captionGenerator.Caption(member) ?? string.Empty);
		}
	}
}

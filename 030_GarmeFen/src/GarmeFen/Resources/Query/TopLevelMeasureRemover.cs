/*
 * Strips measure sets from a query's axes and, when the IsMeasureObject traversal then finds
 * nothing, removes measure dimensionality from the whole query. Each visit returns true when the
 * visited part should be removed. SetList removes such children and reports itself removable once
 * empty, so removal propagates upward through nested lists and templates.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query
{
	public class TopLevelMeasureRemover : QueryVisitor<Boolean>
	{
		private TopLevelMeasureRemover() { }

		public static void Apply(IQueryPart queryPart)
		{
			queryPart.Accept(new TopLevelMeasureRemover());
			bool ignored;
			if (QueryPartTraversal.RecurseOnQuery(queryPart, QueryPart.IsMeasureObject, null, null, null, QueryPart.IsMeasureObject, out ignored, 0)
				.None())
				QueryPartTraversal.RecurseOnQuery(queryPart
					, null, null, QueryHelper.RemoveMeasureDimensionalityPreTraverseProcess, null, null, out ignored, 0
					);
		}

		/// <summary>
		/// Parts with no override below are kept.
		/// </summary>
		protected override Boolean DefaultReturnValue
		{
			get
			{
				return false;
			}
		}

		public override Boolean Axis(Axis axis)
		{
			return axis.Sets.Accept(this);
		}

		/// <summary>
		/// For example, a list holding a [Measures] member set and a date set keeps only the date
		/// set and returns false, while a list of only measures empties and returns true.
		/// </summary>
		public override Boolean SetList(SetList sets)
		{
			sets.Sets.RemoveAll(Visit);
			return sets.Sets.None();
		}

		public override Boolean SetTemplate(
			SetTemplateInstance setTemplateInstance)
		{
			// Nested lists are pruned only for templates involving measures or subcube filters;
			// other templates keep their fields intact.
			if (setTemplateInstance.Dimensionality.Contains("[Measures]") || QueryPart.IsSubCubeFilter(setTemplateInstance))
				setTemplateInstance.Fields.Keys.Select(setTemplateInstance.GetInstanceValue).OfType<SetList>().ForEach(sl => base.Visit(sl));

			// True when a required field was left without a value, so the enclosing SetList drops
			// this template.
			return setTemplateInstance.UnqualifiedFields.Any();
		}

		public override Boolean SetComponentContainerSet(SetComponentContainerSet setComponentContainerSet)
		{
			return base.Visit(setComponentContainerSet.Member.Value);
		}

		public override Boolean MemberSet(MemberSet memberSet)
		{
			return QueryPart.IsMeasuresOnly(memberSet.Dimensionality);
		}

		public override Boolean Dimension(Dimension dimension)
		{
			return dimension.UniqueName == "[Measures]";
		}

		public override Boolean Hierarchy(Hierarchy hierarchy)
		{
			return hierarchy.UniqueName == "[Measures]";
		}

		public override Boolean Measure(Measure measure)
		{
			return true;
		}

		public override Boolean MeasureGroup(MeasureGroup measureGroup)
		{
			return true;
		}

		public override Boolean Member(Member member)
		{
			return QueryPart.IsMeasuresOnly(member.Dimensionality);
		}
	}
}

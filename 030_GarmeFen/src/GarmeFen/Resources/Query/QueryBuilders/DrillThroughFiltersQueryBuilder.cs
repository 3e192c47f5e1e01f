/*
 * Builds the set list of a drill-through filters query, checking each set before adding it. The
 * two overrides route every added set through ValidateForDrillThroughFilters and then through the
 * inherited AddToSetList on the query's own set list. The validation rejects measure groups first,
 * then measures, then cube calculated members.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.QueryBuilders {

	public class DrillThroughFiltersQueryBuilder : SetListQueryBuilder {

		public DrillThroughFiltersQueryBuilder(SetListQuery setListQuery, ICubeConnectionInfo connectionInfo) : base(setListQuery, connectionInfo) { }

		/// <summary>
		/// A set that fails validation throws before anything is added to the set list.
		/// </summary>
		public override int AddSetListSet(ISet set, int index) {
			ValidateForDrillThroughFilters(CubeDef, set);
			return AddToSetList(SetListQuery.SetList, set, index);
		}

		/// <summary>
		/// Each set is validated and added at the same requested index. Min then reports the
		/// smallest index returned. The appended int.MaxValue is the result when sets is empty, for
		/// example zero sets gives int.MaxValue.
		/// </summary>
		public override int AddSetListSets(SetList sets, int index) {
			return sets.Sets.Select(set => {
				ValidateForDrillThroughFilters(CubeDef, set);
				return AddToSetList(SetListQuery.SetList, set, index);
			}).Append(int.MaxValue).Min();
		}

		internal static void ValidateForDrillThroughFilters(ICubeDefinition cubeDefinition, ISet set) {
			// A measure group is rejected outright, before any recursion into the set.
			if (set is MeasureGroup)
				throw new LocalizedException("Measure group dropped on drillthrough filters placeholder", QueryText.Label_TheFiltersPlaceholderDoesNotSupportMeasureGroups, Pelvazo.Query.QueryText.Error_Query);
			bool affected;

			// Any part matching QueryPart.IsMeasureObject that the recursion returns rejects the
			// set. The last lambda singles out numeric template instances and boolean parts, and
			// its effect is decided inside RecurseOnQuery.
			if (set.RecurseOnQuery(QueryPart.IsMeasureObject, null, null, null, n => n is NumericTemplateInstance || MdxQuery.IsBoolean(n), out affected).Any())
				throw new LocalizedException("Measure dropped on drillthrough filters placeholder", QueryText.Label_TheFiltersPlaceholderDoesNotSupportMeasures, Pelvazo.Query.QueryText.Error_Query);

			IPelvazoMember member;

			// Each Member part is looked up in the cube definition by unique name. The set is
			// rejected when that member comes from Analysis Services and has the Formula type.
			if (set.RecurseOnQuery(qp => qp is Member queryMember && (member = cubeDefinition.GetMember(queryMember.UniqueName)).ObjectSource == ObjectSource.AnalysisServices && member.Type == PelvazoMemberType.Formula, null, null, null, null, out affected).Count > 0)
				throw new FilterByCalculationException(CalculationFilterErrorCode.CubeCalculatedMember, "Drillthrough on cube calculated member", QueryText.Error_CannotDrillthroughOrFilterOnACubeCalculatedMember);
		}

	}

}

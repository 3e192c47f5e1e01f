/*
 * Evaluates drill-through cell sets. It wires in a drill-through diagnostic query evaluator and a
 * snapshot builder that produces DrillThroughCellSetSnapshot pages. It copies the query while
 * keeping its row limit and measure group, and rebuilds row-axis sorting from the second OrderBy
 * entry. Paging covers every column but at most MaxRows rows, and the view query never requests
 * axis counts.
 */
using System.Linq;
using GarmeFen.Resources.Query;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using ISet = Pelvazo.Query.QueryParts.ISet;

namespace GarmeFen.Resources.CellSets;

public class DrillThroughCellSetEvaluator : CellSetEvaluator
{
	public DrillThroughCellSetEvaluator(DrillThroughCellSet resource)
		: base(resource, new DrillThroughDiagnosticQueryEvaluator(new DiagnosticQueryEvaluator(), new DrillThroughCustomColumnPopulator()), CreateSnapshotBuilder(resource))
	{
	}

	private static CellSetSnapshotBuilder CreateSnapshotBuilder(DrillThroughCellSet resource) =>
		new(resource, (page) => new DrillThroughCellSetSnapshot(resource, page));

	private DrillThroughAnalysisQuery DrillThroughQuery => (DrillThroughAnalysisQuery)ResourceInstance.Query;

	protected override AnalysisQuery CopyQuery()
	{
		// The drill-through row limit and measure group are set on the copy before the shared
		// query properties are copied onto it.
		var query = new DrillThroughAnalysisQuery(DrillThroughQuery.MaxRows) { MeasureGroup = DrillThroughQuery.MeasureGroup };
		CopyQueryPropertiesTo(query);

		return query;
	}

	protected override void ApplySorting(AnalysisQuery queryToSort)
	{
		ResourceInstance.CleanUpSorts();
		// Row sets are replaced by one RawSetFilter, so row order is then expressed only through
		// the template instances added in the loop below.
		queryToSort.RowsAxis.Sets.Sets.Clear();
		queryToSort.RowsAxis.Sets.Sets.Add(new RawSetFilter());

		foreach (var sort in ResourceInstance.OrderBy[1])
		{
			TypedTemplateInstance templateInstance;
			DimensionAttribute foundDimension = null;
			MemberProperty foundProperty = null;
			// A sort key whose first member points back to a dimension attribute or member
			// property in the query is sorted by an attribute property through the drill-through
			// order template. Any other key becomes a numeric formula over its tuple, sorted
			// through the general axis-order template.
			if (sort.Key.Members.First() is QueryMember qm &&
				(!((foundDimension = ((MdxQuery)ResourceInstance.Query).FindQueryPart(qm.SourceQueryPartId, false) as DimensionAttribute) is null) ||
				!((foundProperty = ((MdxQuery)ResourceInstance.Query).FindQueryPart(qm.SourceQueryPartId, false) as MemberProperty) is null)))
			{
				var cubeDef = CubeDefinitionFactory.GetCubeDef(ResourceInstance.Connection);
				var dimension = foundDimension ?? new DimensionAttribute(cubeDef.GetLevel(foundProperty.LevelUniqueName).HierarchyUniqueName);
				string propertyName;
				if (foundProperty is null)
				{
					// With no explicit property, time hierarchies sort by MEMBER_VALUE and other
					// dimensions sort by their key attribute's OrderByProperty.
					propertyName = cubeDef.IsTimeHierarchy(dimension.UniqueName)
						? "MEMBER_VALUE"
						: cubeDef.GetKeyAttribute(dimension.UniqueName).OrderByProperty;
				}
				else
				{
					propertyName = foundProperty.PropertyName;
				}
				templateInstance = TemplateInstanceCreation.CreateTemplateInstance(SystemResources.DrillthroughAxisOrder);
				templateInstance.SetInstanceValue("@Hierarchy", dimension);
				templateInstance.SetInstanceValue("@PropertyName", propertyName);
				// An ascending flag of true maps to BASC and false maps to BDESC.
				templateInstance.SetInstanceValue("@OrderType", sort.Value ? "BASC" : "BDESC");
			}
			else
			{
				var tuple = CellSetResource.CreateQueryTupleFromPelvazoTuple(sort.Key, queryToSort);

				templateInstance = TemplateInstanceCreation.CreateTemplateInstance(SystemResources.AxisOrder);
				templateInstance.SetInstanceValue("@Formula", new FormulaMember(FormulaType.Numeric, tuple));
				templateInstance.SetInstanceValue("@OrderType", sort.Value ? "BASC" : "BDESC");
			}

			queryToSort.RowsAxis.TemplateInstances.Add(templateInstance);
		}
	}

	/// <summary>
	/// Columns are unbounded, while rows are capped at the query's MaxRows, cast from uint.
	/// </summary>
	protected override IPagingRectangle DefaultPagingRectangle => new PagingRectangle(0, 0, int.MaxValue, (int)DrillThroughQuery.MaxRows);

	protected internal override AnalysisQuery BuildViewQuery(bool includeAxisCounts) => base.BuildViewQuery(false);
}

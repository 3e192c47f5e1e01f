/*
 * Base for wrappers that turn an axis set into one that also carries summary tuples. Subclasses
 * implement Wrap and share the generator. AppendSummariesToAxisSet declares each regular summary
 * template as a calculated member in the query's WITH clause and appends the resulting tuple, or
 * an empty set, to the given set.
 */
#region

#endregion

using System.Collections.Generic;
using System.Linq;

using Pelvazo.Mdx.MdxClass;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

using Axis = Pelvazo.Query.QueryParts.Axis;

namespace Pelvazo.Olap.Query {
	public abstract class AxisSummaryTemplateWrapper {
		protected AxisSummaryTemplateWrapper(CellSetDomGenerator domGenerator) {
			DomGen = domGenerator;
		}

		protected CellSetDomGenerator DomGen { get; }

		public abstract IMdxObject Wrap(IMdxObject axisMdx, Axis axis);

		protected static MdxSet WrapInSet(IMdxObject axisSet) {
			return new MdxSet().MdxObject(axisSet);
		}

		protected void AppendSummariesToAxisSet(MdxSet axisSet, Axis axis, IMdxObject preSummaryAxisMdx,
												IMdxObject setToSummarize, IEnumerable<string> summaryHierarchies) {
			// Materialized once because the list is passed to several generator calls in every
			// loop iteration.
			List<string> summaryHierarchiesList = summaryHierarchies.ToList();
			foreach (TypedTemplateInstance summaryTemplate in GetRegularSummaryTemplates(axis)) {
				IMdxObject summaryExpression =
					DomGen.GetSummaryExpression(axis, summaryTemplate, setToSummarize, summaryHierarchiesList);
				string uniqueHierarchyName = DomGenerator.GetSafeSingleHierarchy(summaryHierarchiesList);

				var uniqueName = CellSetDomGenerator.BuildSummaryUniqueName(summaryTemplate, axis,
																			uniqueHierarchyName);

				DomGen.DeclareSummaryInWith(uniqueName, axis, summaryTemplate, summaryExpression);
				IMdxObject ti
					= DomGen.CreateSummaryTupleOrEmptySet(preSummaryAxisMdx, axis, summaryHierarchiesList,
															   uniqueHierarchyName, uniqueName);

				axisSet.MdxObject(ti);
			}
		}

		/// <summary>
		/// Excludes the summary-axis-count system template and orders by ReferenceOrder, which
		/// fixes the order in which the summary tuples appear on the axis.
		/// </summary>
		private static IEnumerable<TypedTemplateInstance> GetRegularSummaryTemplates(Axis axis) {
			return axis.TemplateInstances.Where(QueryPart.IsSummaryTemplate)
					   .Where(t => !QueryPart.IsSystemTemplate(t, SystemResources.SummaryAxisCount))
					   .OrderBy(t => t.TemplateInstance.ReferenceOrder);
		}
	}
}

/*
 * Rewrites an analysis axis set so that it also carries summary tuples computed over part of its
 * hierarchies. Wrap splits the axis dimensionality into outer and inner hierarchies and builds the
 * set to summarize from the inner ones. It then appends one summary tuple per summary template
 * after that set. Finally it cross-joins the result with the outer hierarchies, or with a trailing
 * measures hierarchy that was set aside.
 */
#region

using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using GarmeFen.Resources.Query.DomGenerators;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Member = Pelvazo.Mdx.MdxClass.Member;

#endregion

namespace Pelvazo.Olap.Query {
	internal class AnalysisAxisSummaryTemplateWrapper : AxisSummaryTemplateWrapper {
		public AnalysisAxisSummaryTemplateWrapper([NotNull] CellSetDomGenerator domGenerator)
			: base(domGenerator) {}

		public override IMdxObject Wrap(IMdxObject axisMdx, Axis axis) {
			var measureWasRemoved = DetermineInnerAndOuterSummarySets(axis,
																	  out IEnumerable<string> innerSummaryHierarchies,
																	  out IEnumerable<string> outerSummaryHierarchies);

			IMdxObject innerAxisSetMdx = GetInnerAxisSetMdx(axis, axisMdx, innerSummaryHierarchies);

			MdxSet resultSet = WrapInSet(innerAxisSetMdx);

			AppendSummariesToAxisSet(resultSet, axis, axisMdx, innerAxisSetMdx, innerSummaryHierarchies);

			return CombineSummaryResultsWithRemainingHierarchies(axisMdx, resultSet, outerSummaryHierarchies,
																 measureWasRemoved);
		}

		/// <summary>
		/// Drops a trailing [Measures], then splits after the first remaining [Measures]: the
		/// hierarchies up to and including it are outer, and the rest are inner. Example:
		/// [A],[B],[Measures],[C],[Measures] yields outer [A],[B],[Measures] and inner [C], and
		/// returns true. [A],[B] yields inner [A],[B], outer empty, and false.
		/// </summary>
		private static bool DetermineInnerAndOuterSummarySets(IQueryPart summarizedPart,
															  out IEnumerable<string> innerSummaryHierarchies,
															  out IEnumerable<string> outerSummaryHierarchies) {
			IEnumerable<string> summarizedHierarchies = summarizedPart.Dimensionality;
			var measureWasRemoved = false;
			// Last() throws on an empty sequence, so the part must have at least one hierarchy.
			if (summarizedPart.Dimensionality.Last() == "[Measures]") {
				measureWasRemoved = true;
				summarizedHierarchies = summarizedHierarchies.Take(summarizedHierarchies.Count() - 1);
			}

			outerSummaryHierarchies = summarizedHierarchies.TakeWhile(h => h != "[Measures]");
			if (summarizedHierarchies.Skip(outerSummaryHierarchies.Count()).FirstOrDefault() == "[Measures]") {
				outerSummaryHierarchies = outerSummaryHierarchies.Append("[Measures]");
			}

			// When no [Measures] splits the list, outer covers everything; moving it to inner
			// summarizes over all hierarchies and skips the outer cross join.
			if (outerSummaryHierarchies.Count() == summarizedHierarchies.Count()) {
				innerSummaryHierarchies = outerSummaryHierarchies;
				outerSummaryHierarchies = [];
			}
			else
				innerSummaryHierarchies = summarizedHierarchies.Skip(outerSummaryHierarchies.Count());
			return measureWasRemoved;
		}

		private IMdxObject GetInnerAxisSetMdx(Axis axis, IMdxObject axisMdx, IEnumerable<string> innerSummaryHierarchies) {
			IMdxObject preSummaryAxisMdx = new MdxSet().MdxObject(axisMdx);
			// The inner hierarchies are extracted into a named set keyed by the axis Guid only
			// when they are fewer than the axis hierarchies, such as after a trailing measure was
			// dropped. Otherwise the whole axis set is used unchanged.
			if (innerSummaryHierarchies.Count() != axis.Dimensionality.Count) {
				IMdxObject extractedHierarchies = DomGeneratorHelper.MdxExtract(axisMdx, innerSummaryHierarchies);
				var innerSummarySet =
					new Member().Dimension("InnerSummarySet",
										   DomGenerator.ToBracketedString(axis.Guid));
				DomGen.AddToDeclarationExpressions(ExpressionType.Set, innerSummarySet, extractedHierarchies);
				preSummaryAxisMdx = innerSummarySet;
			}

			return preSummaryAxisMdx;
		}

		private static IMdxObject CombineSummaryResultsWithRemainingHierarchies(IMdxObject axisMdx, MdxSet resultSet,
																				IEnumerable<string> outerSummaryHierarchies,
																				bool trailingMeasureRemoved) {
			if (outerSummaryHierarchies.Any()) {
				return CrossJoinSummaryResultsWithOuterHierarchies(axisMdx, outerSummaryHierarchies, resultSet);
			}

			if (trailingMeasureRemoved) {
				return CrossJoinSummaryResultsWithTrailingMeasures(axisMdx, resultSet);
			}

			return resultSet;
		}

		/// <summary>
		/// Outer hierarchies go on the left of the summarized set, while the trailing measures
		/// below go on the right.
		/// </summary>
		private static IMdxObject CrossJoinSummaryResultsWithOuterHierarchies(
			IMdxObject axisMdx, IEnumerable<string> outerSummaryHierarchies, IMdxObject resultMdx) {
			IMdxObject mdxExtract = DomGeneratorHelper.MdxExtract(axisMdx, outerSummaryHierarchies);
			return new Operation(" * ", mdxExtract, resultMdx);
		}

		private static IMdxObject CrossJoinSummaryResultsWithTrailingMeasures(IMdxObject axisMdx,
																			  IMdxObject resultMdx) {
			IMdxObject trailingMeasures =
				DomGeneratorHelper.MdxExtract(axisMdx, new List<string> {"[Measures]"});
			return new Operation(" * ", resultMdx, trailingMeasures);
		}
	}
}

/*
 * Adds summary tuples to a drill-through axis. The full axis set is kept ahead of the summaries,
 * while the summaries cover only the first rows that stay under the query's row limit.
 */
#region

#endregion

using JetBrains.Annotations;

using Pelvazo.Mdx.MdxClass;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;

namespace Pelvazo.Olap.Query {
	public class DrillThroughAxisSummaryTemplateWrapper : AxisSummaryTemplateWrapper {
		private uint summaryRowsCount;

		public DrillThroughAxisSummaryTemplateWrapper(
			[NotNull] CellSetDomGenerator domGenerator, uint summaryRowsCount)
			: base(domGenerator) {
			this.summaryRowsCount = summaryRowsCount;
		}

		public override IMdxObject Wrap(IMdxObject axisMdx, Axis axis) {
			MdxSet extractAxisSet = WrapInSet(axisMdx);

			IMdxObject setToSummarize = GetSummarizedRowsSet(extractAxisSet);

			MdxSet drillThroughWrap = WrapInSet(extractAxisSet);

			AppendSummariesToAxisSet(drillThroughWrap, axis, axisMdx, setToSummarize, axis.Dimensionality);

			return drillThroughWrap;
		}

		private IMdxObject GetSummarizedRowsSet(IMdxObject axisMdx) {
			return
				new MdxFunction(FunctionName.TopCount, axisMdx).Parameter(
					new MdxString(((int) SummarizedRowsLimit).ToPlainString()));
		}

		/// <summary>
		/// Example: MaxRows 1000 with 2 summary rows gives TopCount 998. The cast requires the
		/// generator to be a DrillThroughDomGenerator.
		/// </summary>
		private uint SummarizedRowsLimit => ((DrillThroughDomGenerator) DomGen).DrillThroughAnalysisQuery.MaxRows -
											summaryRowsCount;
	}
}

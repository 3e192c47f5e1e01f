/*
 * Builds a drill-through analysis query, with both axis-aware additions and column additions
 * writing into one set list.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.QueryBuilders {

	public class DrillthroughAnalysisQueryBuilder : AnalysisQueryBuilder {

		public DrillthroughAnalysisQueryBuilder(AnalysisQuery analysisQuery, ICubeConnectionInfo connectionInfo) : base(analysisQuery, connectionInfo) { }

		public DrillThroughAnalysisQuery DrillThroughQuery {
			get {
				return (DrillThroughAnalysisQuery)Query;
			}
		}

		/// <summary>
		/// The axis argument is ignored, so every set goes through the axis-less overload.
		/// </summary>
		public override int AddToSetList(SetList setList, ISet set, int index, int axis) {
			return AddToSetList(setList, set, index);
		}

		public override int AddColumnSets(SetList sets, int index) {
			// This creates the columns axis when the query has none, so Axes[0] below exists.
			if (AnalysisQuery.Axes.Count == 0)
				AnalysisQuery.Axes.Add(new Axis(AxisEnum.Columns));
			return AddToSetList(AnalysisQuery.Axes[0].Sets, sets, index);
		}


	}
}

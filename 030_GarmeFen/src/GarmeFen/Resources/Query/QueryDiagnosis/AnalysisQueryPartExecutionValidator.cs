/*
 * Checks whether a query part runs within an analysis query, and builds the message for a
 * dimensionality clash.
 */
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Localization;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using List = System.Collections.Generic.List<string>;

namespace GarmeFen.Resources.Query.QueryDiagnosis {
	internal class AnalysisQueryPartExecutionValidator : QueryPartExecutionValidator {
		/// <summary>
		/// This is the query that supplies the axes for clash detection and the context for the
		/// test MDX.
		/// </summary>
		AnalysisQuery analysisQuery;

		public AnalysisQueryPartExecutionValidator(ICubeConnectionInfo connectionInfo, AnalysisQuery analysisQuery, bool forPercolatingDynamicDimensionality) : base(connectionInfo, forPercolatingDynamicDimensionality) {
			this.analysisQuery = analysisQuery;
		}

		/// <summary>
		/// This needs at least two axes. Clashes are the hierarchy names present in the
		/// dimensionality of both axis 0 and axis 1, with duplicates removed by Intersect. They are
		/// shown by caption, separated by commas. For example, with Product on both axes there is
		/// one clash, so the singular message is used. Two or more clashes use the plural message.
		/// </summary>
		protected override QueryPartDiagnosis GetDiagnosisForDimensionalityClash(IQueryPart queryPart) {
			List clashes = analysisQuery.Axes[0].Sets.Dimensionality.Intersect(analysisQuery.Axes[1].Sets.Dimensionality).ToList();
			string listOfClashingHierarchies = clashes.Select(h => CubeDef.GetHierarchy(h).Caption).Join(", ");
			if (clashes.IsSingular())
				return new QueryPartDiagnosis(queryPart, "Dimensionality clash", string.Format(QueryText.Error_DimensionalityConflictOnHierarchyX, listOfClashingHierarchies), OlapErrorCode.MultipleHierarchiesUsed);
			return new QueryPartDiagnosis(queryPart, "Dimensionality clash", string.Format(QueryText.Error_DimensionalityConflictOnHierarchiesX, listOfClashingHierarchies), OlapErrorCode.MultipleHierarchiesUsed);
		}

		protected override string GetQuery(IQueryPart queryPart, bool executeInFilter) {
			return GetTestMdx(queryPart, executeInFilter, analysisQuery);
		}
	}

}

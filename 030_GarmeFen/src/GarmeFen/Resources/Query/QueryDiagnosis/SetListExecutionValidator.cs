/*
 * Tests query parts against a rows-only analysis query built from one set list.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.QueryDiagnosis {

	internal class SetListExecutionValidator : QueryPartExecutionValidator {
		SetList setList;

		public SetListExecutionValidator(ICubeConnectionInfo connectionInfo, SetList setList) : base(connectionInfo, false) {
			this.setList = setList;
		}

		/// <summary>
		/// The rows query is rebuilt from the stored set list on every call.
		/// </summary>
		protected override string GetQuery(IQueryPart queryPart, bool executeInFilter) {
			return GetTestMdx(queryPart, executeInFilter, AnalysisQuery.CreateRowsQuery(setList));
		}
	}

}

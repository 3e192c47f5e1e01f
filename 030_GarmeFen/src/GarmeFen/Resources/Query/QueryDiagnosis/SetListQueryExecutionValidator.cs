/*
 * Tests query parts in the context of a stored set list query, taking filter status from that
 * query.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.QueryDiagnosis {

	internal class SetListQueryExecutionValidator : QueryPartExecutionValidator {
		SetListQuery query;

		public SetListQueryExecutionValidator(ICubeConnectionInfo connectionInfo, SetListQuery query, bool forPercolatingDynamicDimensionality) : base(connectionInfo, forPercolatingDynamicDimensionality) {
			this.query = query;
		}

		protected override string GetQuery(IQueryPart queryPart, bool executeInFilter) {
			return GetTestMdx(queryPart, executeInFilter, query);
		}

		/// <summary>
		/// The ancestry is not consulted; the answer depends only on the query's IsFilter flag.
		/// </summary>
		protected override bool IsInFilter(IEnumerable<IQueryPart> ancestry) {
			return query.IsFilter;
		}
	}

}

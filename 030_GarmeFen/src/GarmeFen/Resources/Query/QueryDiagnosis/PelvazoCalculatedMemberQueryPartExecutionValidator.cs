/*
 * Tests query parts in the context of a calculated member query, built from the stored calculated
 * member.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.QueryDiagnosis {

	internal class PelvazoCalculatedMemberQueryPartExecutionValidator : QueryPartExecutionValidator {
		PelvazoCalculatedMember pelvazoCalculatedMember;

		public PelvazoCalculatedMemberQueryPartExecutionValidator(ICubeConnectionInfo connectionInfo, PelvazoCalculatedMember pelvazoCalculatedMember) : base(connectionInfo, false) {
			this.pelvazoCalculatedMember = pelvazoCalculatedMember;
		}

		/// <summary>
		/// A new calculated member query is created on every call.
		/// </summary>
		protected override string GetQuery(IQueryPart queryPart, bool executeInFilter) {
			return GetTestMdx(queryPart, executeInFilter, CalculatedMemberQuery.Create(pelvazoCalculatedMember));
		}
	}

}

/*
 * Picks the column of a table that holds the company code. If the judge reports the source is the
 * virtual DATAAREA table, that column is ID; otherwise it is DATAAREAID or DATAAREA.
 * SelectBestCandidate and IsCompanyColumn apply the same rule and ask the judge again on every
 * call.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.DataSource.DynamicsAx.Api.Schema;

namespace Pelvazo.DataSource.DynamicsAx.Api.CompanyColumn
{
    public class CompanyColumnProvider : ICompanyColumnProvider
    {
        private readonly IIsCreatedFromTableJudge _isCreatedFromTableJudge;

        public CompanyColumnProvider(
            IIsCreatedFromTableJudge isCreatedFromTableJudge)
        {
            _isCreatedFromTableJudge = isCreatedFromTableJudge;
        }

        public string SelectBestCandidate(IReadOnlyList<string> columnNames)
        {
            if (_isCreatedFromTableJudge.IsCreatedFrom(AxSchema.DataArea.Id.ToVirtual()))
            {
                return columnNames.FirstOrDefault(c => c.Equals("ID"));
            }
            // Matches are exact and case-sensitive, and DATAAREAID beats DATAAREA wherever each
            // sits in the list, so [RECID, DATAAREA, DATAAREAID] yields DATAAREAID; null comes
            // back when neither is present.
            return columnNames.FirstOrDefault(c => c.Equals("DATAAREAID"))
                   ?? columnNames.FirstOrDefault(c => c.Equals("DATAAREA"));
        }

        public bool IsCompanyColumn(string columnName)
        {
            if (_isCreatedFromTableJudge.IsCreatedFrom(AxSchema.DataArea.Id.ToVirtual()))
            {
                return columnName.Equals("ID");
            }

            return columnName.Equals("DATAAREAID") || columnName.Equals("DATAAREA");
        }
    }
}

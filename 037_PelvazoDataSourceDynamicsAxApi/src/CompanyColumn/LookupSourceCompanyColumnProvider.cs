/*
 * Applies the same rule as CompanyColumnProvider but also accepts columns whose names end in
 * DATAAREAID or DATAAREA, so prefixed company columns are found. The judge is asked on each call,
 * and ID is the only answer when it reports the virtual DATAAREA table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.DataSource.DynamicsAx.Api.Schema;

namespace Pelvazo.DataSource.DynamicsAx.Api.CompanyColumn
{
    public class LookupSourceCompanyColumnProvider : ICompanyColumnProvider
    {
        private readonly IIsCreatedFromTableJudge _isCreatedFromTableJudge;

        public LookupSourceCompanyColumnProvider(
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

            // Four passes in priority order, all ordinal and case-sensitive. With [RECID,
            // CUSTDATAAREA, VENDDATAAREAID] both exact passes fail and the DATAAREAID suffix pass
            // returns VENDDATAAREAID before CUSTDATAAREA is reached. The result is null if no pass
            // matches.
            return columnNames.FirstOrDefault(c => c.Equals("DATAAREAID"))
                   ?? columnNames.FirstOrDefault(c => c.Equals("DATAAREA"))
                   ?? columnNames.FirstOrDefault(c => c.EndsWith("DATAAREAID", StringComparison.Ordinal))
                   ?? columnNames.FirstOrDefault(c => c.EndsWith("DATAAREA", StringComparison.Ordinal));
        }

        public bool IsCompanyColumn(string columnName)
        {
            if (_isCreatedFromTableJudge.IsCreatedFrom(AxSchema.DataArea.Id.ToVirtual()))
            {
                // Because Equals is called on the literal, a null name gives false here instead of
                // throwing.
                return "ID".Equals(columnName);
            }

            return columnName == "DATAAREAID"
                   || columnName == "DATAAREA"
                   || columnName.EndsWith("DATAAREAID", StringComparison.Ordinal)
                   || columnName.EndsWith("DATAAREA", StringComparison.Ordinal);
        }
    }
}

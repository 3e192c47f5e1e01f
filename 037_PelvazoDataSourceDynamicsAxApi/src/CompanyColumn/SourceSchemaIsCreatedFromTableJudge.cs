/*
 * Reports whether a table id equals the one fixed at construction, using VirtualTableId's ==
 * operator. This is the kind of judge the company column providers ask about the DATAAREA table.
 */
using Pelvazo.DataSource.Api.Common.Schema;

namespace Pelvazo.DataSource.DynamicsAx.Api.CompanyColumn
{
    public class SourceSchemaIsCreatedFromTableJudge : IIsCreatedFromTableJudge
    {
        private readonly VirtualTableId _tableId;

        public SourceSchemaIsCreatedFromTableJudge(
            VirtualTableId tableId)
        {
            _tableId = tableId;
        }

        public bool IsCreatedFrom(VirtualTableId tableId)
        {
            return _tableId == tableId;
        }
    }
}

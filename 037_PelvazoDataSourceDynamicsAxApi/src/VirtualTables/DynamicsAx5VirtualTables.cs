// The AX 5 data source's dimensions table as a virtual table (written from its caller, 051's
// DynamicsAx5FinancialDimensionPipelineFactory, like the AX 6/7 tables beside it): Ax5Schema's DIMENSIONS table.
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsAx.Api.Schema;

namespace Pelvazo.DataSource.DynamicsAx.Api.VirtualTables
{
    public static class DynamicsAx5DimensionsTable
    {
        public const string TableName = Ax5Schema.Dimensions.Name;
        public static readonly VirtualTableId TableId = Ax5Schema.Dimensions.Id.ToVirtual();
    }
}

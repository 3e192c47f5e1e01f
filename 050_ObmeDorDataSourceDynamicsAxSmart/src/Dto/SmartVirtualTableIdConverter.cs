/*
 * Converts between virtual table ids and the API's TableId DTO by copying schema and table in both
 * directions, so each method undoes the other. Registered once as a single instance under its
 * interface.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using TableId = Pelvazo.DataSource.DynamicsAx.Api.Dto.TableId;

namespace ObmeDor.DataSource.DynamicsAx.Smart.Dto
{
    [SingleInstance(As = new[] { typeof(ISmartVirtualTableIdConverter) })]
    public class SmartVirtualTableIdConverter : ISmartVirtualTableIdConverter
    {
        public TableId ToSerializationModel(VirtualTableId sourceTable)
        {
            return new TableId(sourceTable.Schema, sourceTable.Table);
        }

        public VirtualTableId FromSerializationModel(TableId tableId)
        {
            return new VirtualTableId(tableId.Schema, tableId.Table);
        }
    }
}

/*
 * Copies Schema and Table between the virtual table id and the same transfer TableId used for
 * regular tables. The transfer form therefore carries no virtual marker, and the converter that
 * reads it decides the kind.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters
{
    using Autofac.AttributeExtensions;
    using TableId =Pelvazo.DataSourceProcess.Api.Dto.TableId;

    [SingleInstance(As = new[] { typeof(IVirtualTableIdConverter) })]
    public class VirtualTableIdConverter : IVirtualTableIdConverter
    {
        public TableId ToSerializationModel(Pelvazo.DataSource.Api.Common.Schema.VirtualTableId sourceTable)
        {
            return new TableId { Schema = sourceTable.Schema, Table = sourceTable.Table };
        }

        public Pelvazo.DataSource.Api.Common.Schema.VirtualTableId FromSerializationModel(TableId tableId)
        {
            return new Pelvazo.DataSource.Api.Common.Schema.VirtualTableId(tableId.Schema, tableId.Table);
        }
    }
}

/*
 * Copies Schema and Table between the transfer TableId, named by the alias, and the schema TableId
 * type in both directions. Nothing else is carried. It is registered as one shared instance.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters
{
    using Autofac.AttributeExtensions;
    using TableId = Pelvazo.DataSourceProcess.Api.Dto.TableId;

    [SingleInstance(As = new[] { typeof(ITableIdConverter) })]
    public class TableIdConverter : ITableIdConverter
    {
        public Pelvazo.DataSource.Api.Common.Schema.TableId FromSerializationModel(TableId tableId)
        {
            return new Pelvazo.DataSource.Api.Common.Schema.TableId(tableId.Schema, tableId.Table);
        }

        public TableId ToSerializationModel(Pelvazo.DataSource.Api.Common.Schema.TableId sourceTable)
        {
            return new TableId { Schema = sourceTable.Schema, Table = sourceTable.Table };
        }
    }
}

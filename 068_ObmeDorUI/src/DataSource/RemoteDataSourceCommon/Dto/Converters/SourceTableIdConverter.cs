/*
 * Converts table ids both ways between the local SourceTableId and the DTO TableId by copying
 * schema and table. A round trip therefore returns the same schema and table values.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSourceProcess.Api.Dto;
using TableId = Pelvazo.DataSourceProcess.Api.Dto.TableId;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

[SingleInstance(As = new[] { typeof(ISourceTableIdConverter) })]
public class SourceTableIdConverter : ISourceTableIdConverter
{
    public TableId ToSerializationModel(SourceTableId tableId)
    {
        return new TableId
        {
            Schema = tableId.Schema,
            Table = tableId.Table
        };
    }

    public SourceTableId FromSerializationModel(TableId sourceTable)
    {
        return new SourceTableId(
            sourceTable.Schema,
            sourceTable.Table);
    }
}

// Written from the interface's caller: schema and table copied as they are (as the AX connector's converter does).
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Schema;
using TableId = Pelvazo.DataSource.Sage300.Api.Dto.TableId;

namespace ObmeDor.DataSource.Sage300.Smart.Dto
{
    [SingleInstance(As = new[] { typeof(ITableIdConverter) })]
    public class TableIdConverter : ITableIdConverter
    {
        public TableId ToSerializationModel(VirtualTableId tableId) => new TableId { Schema = tableId.Schema, Table = tableId.Table };
    }
}

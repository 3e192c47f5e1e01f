// Written from its caller (OptionalFieldsProvider): a table id in the Sage 300 API's serialization model.
using Pelvazo.DataSource.Api.Common.Schema;
using TableId = Pelvazo.DataSource.Sage300.Api.Dto.TableId;

namespace ObmeDor.DataSource.Sage300.Smart.Dto
{
    public interface ITableIdConverter
    {
        TableId ToSerializationModel(VirtualTableId tableId);
    }
}

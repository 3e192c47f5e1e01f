/*
 * Contract that turns a JSON string into a metadata model.
 */
using Pelvazo.DataSource.Api.Metadata.Model;

namespace Pelvazo.DataSource.Api.Metadata
{
    public interface IDataSourceMetadataDeserializer
    {
        IDataSourceMetadataModel Deserialize(string json);
    }
}

/*
 * Turns a metadata JSON string into an IDataSourceMetadataModel in two steps. The model
 * deserializer parses the text into the M-prefixed model, and DataSourceMetadataBuilder then maps
 * and validates that model. Neither step is wrapped here, so exceptions from both reach the
 * caller.
 */
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.DataSource.Api.Metadata.Serialization;

namespace Pelvazo.DataSource.Api.Metadata
{
    public class DataSourceMetadataDeserializer : IDataSourceMetadataDeserializer
    {
        private readonly MDataSourceMetadataModelDeserializer _metadataModelDeserializer;
        private readonly DataSourceMetadataBuilder _metadataBuilder;

        public DataSourceMetadataDeserializer(
            MDataSourceMetadataModelDeserializer metadataModelDeserializer,
            DataSourceMetadataBuilder metadataBuilder)
        {
            _metadataModelDeserializer = metadataModelDeserializer;
            _metadataBuilder = metadataBuilder;
        }

        public IDataSourceMetadataModel Deserialize(string json)
        {
            var metadata = _metadataModelDeserializer.Deserialize(json);
            return _metadataBuilder.BuildMetadata(metadata);
        }
    }
}

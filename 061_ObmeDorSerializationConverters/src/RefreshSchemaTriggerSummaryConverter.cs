/*
 * Converts a refresh schema trigger summary between domain and serialization form. The data source
 * settings collection goes through an injected collection converter, and the stored-file flag and
 * hash are copied as they are. The optional data gateway id is flattened to a nullable value on
 * writing and rebuilt on reading.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.DataSources;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IRefreshSchemaTriggerSummaryConverter) })]
    public class RefreshSchemaTriggerSummaryConverter : ReferenceTypeConverter<RefreshSchemaTriggerSummary, SRefreshSchemaTriggerSummary>, IRefreshSchemaTriggerSummaryConverter
    {
        public RefreshSchemaTriggerSummaryConverter(IDataSourceSettingCollectionSerializationConverter dataSourceSettingsCollectionSerializationConverter)
        {
            _dataSourceSettingsCollectionSerializationConverter = dataSourceSettingsCollectionSerializationConverter;
        }

        protected override SRefreshSchemaTriggerSummary ToSerializationModelWhenNotNull(RefreshSchemaTriggerSummary domainModel)
        {
            return new SRefreshSchemaTriggerSummary
            {
                Settings = _dataSourceSettingsCollectionSerializationConverter.ToSerializationModel(domainModel.Settings),
                UseStoredFile = domainModel.UseStoredFile,
                StoredFileHash = domainModel.StoredFileHash,
                DataGatewayId = domainModel.DataGatewayId.OrNull()?.Value
            };
        }

        protected override RefreshSchemaTriggerSummary ToDomainModelWhenNotNull(SRefreshSchemaTriggerSummary serializationModel)
        {
            // A null stored id becomes DataGatewayId.None, and Value is read only after HasValue
            // confirms it exists, so a missing id never reaches the DataGatewayId constructor.
            var dataGatewayId = serializationModel.DataGatewayId.HasValue ? new DataGatewayId(serializationModel.DataGatewayId.Value) : DataGatewayId.None;

            return new RefreshSchemaTriggerSummary(_dataSourceSettingsCollectionSerializationConverter.ToDomainModel(serializationModel.Settings), serializationModel.UseStoredFile, serializationModel.StoredFileHash, dataGatewayId);
        }

        private IDataSourceSettingCollectionSerializationConverter _dataSourceSettingsCollectionSerializationConverter;
    }
}

/*
 * Converts a refresh-schema trigger summary to and from its serialization form. The data source
 * settings go through the injected settings collection converter, the stored-file flag and hash
 * are copied, and the optional data gateway id is flattened to a nullable value on writing and
 * rebuilt on reading.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Autofac registers one shared instance under IRefreshSchemaTriggerSummaryConverter, so that
    /// instance's settings converter serves every caller.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IRefreshSchemaTriggerSummaryConverter) })]
    public class RefreshSchemaTriggerSummaryConverter :
        ReferenceTypeConverter<RefreshSchemaTriggerSummary, SRefreshSchemaTriggerSummary>,
        IRefreshSchemaTriggerSummaryConverter
    {
        // Injected converter for the Settings collection, used in both directions.
        private IDataSourceSettingCollectionSerializationConverter sourceSettingsCollectionSerializationConverter;

        public RefreshSchemaTriggerSummaryConverter(
            IDataSourceSettingCollectionSerializationConverter dataSourceSettingsCollectionSerializationConverter
            )
        {
            sourceSettingsCollectionSerializationConverter = dataSourceSettingsCollectionSerializationConverter;
        }

        protected override SRefreshSchemaTriggerSummary ToSerializationModelWhenNotNull(RefreshSchemaTriggerSummary domainModel)
        {
            return new SRefreshSchemaTriggerSummary
            {
                Settings = sourceSettingsCollectionSerializationConverter.ToSerializationModel(domainModel.Settings),
                UseStoredFile = domainModel.UseStoredFile,
                StoredFileHash = domainModel.StoredFileHash,
                DataGatewayId = domainModel.DataGatewayId.OrNull()?.Value
            };
        }

        protected override RefreshSchemaTriggerSummary ToDomainModelWhenNotNull(SRefreshSchemaTriggerSummary serializationModel)
        {
            // A stored null becomes DataGatewayId.None rather than an id built from a missing
            // value; any present value is wrapped in a new DataGatewayId.
            var dataGatewayId = serializationModel.DataGatewayId.HasValue
                ? new DataGatewayId(serializationModel.DataGatewayId.Value)
                : DataGatewayId.None;

            return new RefreshSchemaTriggerSummary(
                sourceSettingsCollectionSerializationConverter.ToDomainModel(serializationModel.Settings),
                useStoredFile: serializationModel.UseStoredFile,
                storedFileHash: serializationModel.StoredFileHash,
                dataGatewayId: dataGatewayId);
        }
    }
}

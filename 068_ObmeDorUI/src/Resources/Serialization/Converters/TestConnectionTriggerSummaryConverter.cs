/*
 * Converts a test-connection trigger summary to and from its serialization form. Settings pass
 * through the injected collection converter, the stored-file flag and hash are copied, the
 * optional gateway id becomes a nullable value on writing and is rebuilt on reading, and the
 * processor architecture is mapped between the domain and serialization enums with ConvertByName.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.DataSource;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Autofac registers one shared instance exposed as ITestConnectionTriggerSummaryConverter.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ITestConnectionTriggerSummaryConverter) })]
    public class TestConnectionTriggerSummaryConverter :
        ReferenceTypeConverter<TestConnectionTriggerSummary, STestConnectionTriggerSummary>,
        ITestConnectionTriggerSummaryConverter
    {
        // Injected converter for the Settings collection, used in both directions.
        private IDataSourceSettingCollectionSerializationConverter sourceSettingsCollectionSerializationConverter;

        public TestConnectionTriggerSummaryConverter(
            IDataSourceSettingCollectionSerializationConverter dataSourceSettingsCollectionSerializationConverter
            )
        {
            sourceSettingsCollectionSerializationConverter = dataSourceSettingsCollectionSerializationConverter;
        }

        protected override STestConnectionTriggerSummary ToSerializationModelWhenNotNull(TestConnectionTriggerSummary domainModel)
        {
            return new STestConnectionTriggerSummary
            {
                Settings = sourceSettingsCollectionSerializationConverter.ToSerializationModel(domainModel.Settings),
                UseStoredFile = domainModel.UseStoredFile,
                StoredFileHash = domainModel.StoredFileHash,
                ProcessorArchitecture = domainModel.ProcessorArchitecture.ConvertByName<SProcessorArchitecture>(),
                DataGatewayId = domainModel.DataGatewayId.OrNull()?.Value
            };
        }

        protected override TestConnectionTriggerSummary ToDomainModelWhenNotNull(STestConnectionTriggerSummary serializationModel)
        {
            var processorArchitecture = serializationModel.ProcessorArchitecture.ConvertByName<ProcessorArchitecture>();

            // A stored null becomes DataGatewayId.None; any present value is wrapped in a new
            // DataGatewayId, the reverse of the OrNull()?.Value used when writing.
            var dataGatewayId = serializationModel.DataGatewayId.HasValue
                ? new DataGatewayId(serializationModel.DataGatewayId.Value)
                : DataGatewayId.None;

            // The settings and architecture are passed by position as the first two arguments, and
            // the rest are passed by name.
            return new TestConnectionTriggerSummary(
                sourceSettingsCollectionSerializationConverter.ToDomainModel(serializationModel.Settings),
                processorArchitecture,
                useStoredFile: serializationModel.UseStoredFile,
                storedFileHash: serializationModel.StoredFileHash,
                dataGatewayId: dataGatewayId);
        }
    }
}

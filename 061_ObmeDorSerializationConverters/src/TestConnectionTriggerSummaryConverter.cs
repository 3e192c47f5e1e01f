/*
 * Converts a test connection trigger summary between its domain form and its serialization form,
 * in both directions, field by field. Data source settings go through the injected settings
 * collection converter. The processor architecture is converted by name, and the data gateway id
 * becomes a nullable value on the way out and is rebuilt on the way in.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.DataSource;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.Serialization.Converters {
    /// <summary>
    /// An implementation of <see cref="ITestConnectionTriggerSummaryConverter"/>.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ITestConnectionTriggerSummaryConverter) })]
    public class TestConnectionTriggerSummaryConverter : ReferenceTypeConverter<TestConnectionTriggerSummary, STestConnectionTriggerSummary>, ITestConnectionTriggerSummaryConverter {
        // Converts the Settings member in both directions. It is set once by the constructor and
        // used by every call, because Autofac registers the class as one shared instance.
        private readonly IDataSourceSettingCollectionSerializationConverter dataSourceSettingsCollectionSerializationConverter;

        /// <summary>
        /// Constructor.
        /// </summary>
        public TestConnectionTriggerSummaryConverter(IDataSourceSettingCollectionSerializationConverter dataSourceSettingsCollectionSerializationConverter) {
            this.dataSourceSettingsCollectionSerializationConverter = dataSourceSettingsCollectionSerializationConverter;
        }

        /// <summary>
        /// Converts a domainModel to serialization model when not null.
        /// </summary>
        protected override STestConnectionTriggerSummary ToSerializationModelWhenNotNull(TestConnectionTriggerSummary domainModel) {
            // domainModel is read with no null check, so callers must pass a non-null value.
            // DataGatewayId ends up null whenever OrNull() returns null, because ?. then skips
            // reading Value.
            return new STestConnectionTriggerSummary {
                Settings = dataSourceSettingsCollectionSerializationConverter.ToSerializationModel(domainModel.Settings),
                UseStoredFile = domainModel.UseStoredFile,
                StoredFileHash = domainModel.StoredFileHash,
                ProcessorArchitecture = domainModel.ProcessorArchitecture.ConvertByName<SProcessorArchitecture>(),
                DataGatewayId = domainModel.DataGatewayId.OrNull()?.Value
            };
        }

        /// <summary>
        /// Converts a serializationModel to domain model when not null.
        /// </summary>
        protected override TestConnectionTriggerSummary ToDomainModelWhenNotNull(STestConnectionTriggerSummary serializationModel) {
            ProcessorArchitecture architecture = serializationModel.ProcessorArchitecture.ConvertByName<ProcessorArchitecture>();

            // A missing id becomes DataGatewayId.None rather than null, so the domain object is
            // always handed an id object.
            DataGatewayId dataGatewayId = serializationModel.DataGatewayId == null ? DataGatewayId.None : new DataGatewayId(serializationModel.DataGatewayId.Value);

            // Arguments are positional and come in a different order from the serialized
            // properties: settings, architecture, UseStoredFile, StoredFileHash, then the gateway
            // id.
            return new TestConnectionTriggerSummary(
                dataSourceSettingsCollectionSerializationConverter.ToDomainModel(serializationModel.Settings),
                architecture,
                serializationModel.UseStoredFile,
                serializationModel.StoredFileHash,
                dataGatewayId);
        }
    }
}

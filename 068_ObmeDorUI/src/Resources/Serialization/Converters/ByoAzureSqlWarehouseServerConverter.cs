/*
 * Converts the state of a Byo Azure SQL warehouse server. Connection info, the last test settings
 * summary and the last connection status each go to an injected converter, while BulkCopyBatchSize
 * is copied as is. The class is registered as a single instance and keeps its injected converters
 * for its whole lifetime.
 */
using ObmeDor.Core.Actions;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IByoAzureSqlWarehouseServerConverter) })]
    public class ByoAzureSqlWarehouseServerConverter : ReferenceTypeConverter<IByoAzureSqlWarehouseServerState, SByoAzureSqlWarehouseServer>,
        IByoAzureSqlWarehouseServerConverter
    {
        private IAzureSqlServerConnectionInfoConverter connectionInfoConverter;
        private IAzureSqlServerConnectionSettingSummaryConverter connectionSummaryConverter;
        private IActionResultConverter actionResultConverter;

        public ByoAzureSqlWarehouseServerConverter(IAzureSqlServerConnectionInfoConverter connectionInfoConverter,
            IAzureSqlServerConnectionSettingSummaryConverter connectionSummaryConverter,
            IActionResultConverter actionResultConverter)
        {
            this.connectionInfoConverter = connectionInfoConverter;
            this.connectionSummaryConverter = connectionSummaryConverter;
            this.actionResultConverter = actionResultConverter;
        }

        protected override SByoAzureSqlWarehouseServer ToSerializationModelWhenNotNull(IByoAzureSqlWarehouseServerState domainModel)
        {
            // The domain property LastWarehouseTestConnectionSettingsSummary is written to
            // LastTestConnectionSettingsSummary. Keep both methods in step if either name changes.
            var serialized = new SByoAzureSqlWarehouseServer
            {
                ConnectionInfo = this.connectionInfoConverter.ToSerializationModel(domainModel.ConnectionInfo),
                BulkCopyBatchSize = domainModel.BulkCopyBatchSize,
                LastKnownConnectionStatus = this.actionResultConverter.ToSerializationModel(domainModel.LastKnownConnectionStatus),
                LastTestConnectionSettingsSummary = this.connectionSummaryConverter.ToSerializationModel(domainModel.LastWarehouseTestConnectionSettingsSummary)
            };

            return serialized;
        }

        protected override IByoAzureSqlWarehouseServerState ToDomainModelWhenNotNull(SByoAzureSqlWarehouseServer serializationModel)
        {
            // This constructor takes connection status before the test settings summary, with the
            // batch size last, which is the reverse of the cube server converter's order. Matching
            // this order to ByoAzureSqlWarehouseServerState is what keeps each value in its place.
            return new ByoAzureSqlWarehouseServerState(this.connectionInfoConverter.ToDomainModel(serializationModel.ConnectionInfo),
                this.actionResultConverter.ToDomainModel(serializationModel.LastKnownConnectionStatus),
                this.connectionSummaryConverter.ToDomainModel(serializationModel.LastTestConnectionSettingsSummary), serializationModel.BulkCopyBatchSize);
        }
    }
}

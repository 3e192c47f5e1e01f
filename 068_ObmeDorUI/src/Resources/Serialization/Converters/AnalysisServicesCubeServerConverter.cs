/*
 * Converts an Analysis Services cube server's state to and from its serialization model. Each of
 * its three parts goes to an injected sub-converter: the connection info, the settings summary
 * from the last test connection, and the last known connection status. Neither direction checks or
 * transforms values itself, so a part survives a round trip only if both methods handle it.
 */
using ObmeDor.Core.Actions;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    public class AnalysisServicesCubeServerConverter : ReferenceTypeConverter<IAnalysisServicesCubeServerState, SAnalysisServicesCubeServer>,
        IAnalysisServicesCubeServerConverter
    {
        private IAnalysisServicesServerConnectionInfoConverter connectionInfoConverter;
        private IAnalysisServicesServerConnectionInfoSettingSummaryConverter connectionSummaryConverter;
        private IActionResultConverter actionResultConverter;

        public AnalysisServicesCubeServerConverter(IAnalysisServicesServerConnectionInfoConverter connectionInfoConverter,
            IAnalysisServicesServerConnectionInfoSettingSummaryConverter connectionSummaryConverter,
            IActionResultConverter actionResultConverter)
        {
            this.connectionInfoConverter = connectionInfoConverter;
            this.connectionSummaryConverter = connectionSummaryConverter;
            this.actionResultConverter = actionResultConverter;
        }

        protected override SAnalysisServicesCubeServer ToSerializationModelWhenNotNull(IAnalysisServicesCubeServerState domainModel)
        {
            // The domain property LastCubeTestConnectionSettingSummary is written to
            // LastTestConnectionSettingsSummary. The names differ, so renaming either side means
            // updating both methods by hand.
            var serialized = new SAnalysisServicesCubeServer
            {
                ConnectionInfo = this.connectionInfoConverter.ToSerializationModel(domainModel.ConnectionInfo),
                LastTestConnectionSettingsSummary = this.connectionSummaryConverter
                    .ToSerializationModel(domainModel.LastCubeTestConnectionSettingSummary),

                LastKnownConnectionStatus = actionResultConverter.ToSerializationModel(domainModel.LastKnownConnectionStatus)
            };

            return serialized;
        }

        protected override IAnalysisServicesCubeServerState ToDomainModelWhenNotNull(SAnalysisServicesCubeServer serializationModel)
        {
            // The arguments are positional: connection info, then test settings summary, then
            // connection status. This order must stay in step with the
            // AnalysisServicesCubeServerState constructor, because the same order is not used by
            // the warehouse server converter.
            return new AnalysisServicesCubeServerState(
                this.connectionInfoConverter.ToDomainModel(serializationModel.ConnectionInfo),
                this.connectionSummaryConverter.ToDomainModel(serializationModel.LastTestConnectionSettingsSummary),
                actionResultConverter.ToDomainModel(serializationModel.LastKnownConnectionStatus));
        }
    }
}

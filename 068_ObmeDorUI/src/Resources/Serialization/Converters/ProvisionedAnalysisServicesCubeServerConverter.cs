/*
 * Converts provisioned Analysis Services cube server state. It is split into query options, server
 * details, processing options and last known connection status, each handled by its own injected
 * converter. Reading builds the state from the first three through its constructor and then sets
 * the connection status as a property.
 */
using ObmeDor.Core.Actions;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    public class ProvisionedAnalysisServicesCubeServerConverter : ReferenceTypeConverter<IProvisionedAnalysisServicesCubeServerState, SProvisionedAnalysisServicesCubeServer>, IProvisionedAnalysisServicesCubeServerConverter
    {
        private IProvisionedAnalysisServicesQueryOptionsConverter queryOptionsConverter;
        private IAnalysisServicesServerDetailsConverter serverDetailsConverter;
        private IActionResultConverter actionResultConverter;
        private IAnalysisServicesProcessingOptionsConverter processingOptionsConverter;

        public ProvisionedAnalysisServicesCubeServerConverter(IProvisionedAnalysisServicesQueryOptionsConverter queryOptionsConverter,
            IAnalysisServicesServerDetailsConverter serverDetailsConverter,
            IActionResultConverter actionResultConverter, IAnalysisServicesProcessingOptionsConverter processingOptionsConverter)
        {
            this.queryOptionsConverter = queryOptionsConverter;
            this.serverDetailsConverter = serverDetailsConverter;
            this.actionResultConverter = actionResultConverter;
            this.processingOptionsConverter = processingOptionsConverter;
        }

        /// <summary>
        /// This serialized form holds only these four groups; it has no server address or
        /// credential fields.
        /// </summary>
        protected override SProvisionedAnalysisServicesCubeServer ToSerializationModelWhenNotNull(IProvisionedAnalysisServicesCubeServerState domainModel)
        {
            var serialized = new SProvisionedAnalysisServicesCubeServer
            {
                QueryOptions = this.queryOptionsConverter.ToSerializationModel(domainModel.QueryOptions),
                ServerDetails = this.serverDetailsConverter.ToSerializationModel(domainModel.ServerDetails),
                ProcessingOptions = processingOptionsConverter.ToSerializationModel(domainModel.ProcessingOptions),
                LastKnownConnectionStatus = actionResultConverter.ToSerializationModel(domainModel.LastKnownConnectionStatus)
            };

            return serialized;
        }

        protected override IProvisionedAnalysisServicesCubeServerState ToDomainModelWhenNotNull(SProvisionedAnalysisServicesCubeServer serializationModel)
        {
            var queryOptions = queryOptionsConverter.ToDomainModel(serializationModel.QueryOptions);
            var serverDetails = serverDetailsConverter.ToDomainModel(serializationModel.ServerDetails);

            // If the processing options converter returns null, a default with MaxParallel set to
            // 0 is used, so the state always receives a processing options object. Query options
            // and server details get no such default and are passed on exactly as converted.
            var processingOptions = processingOptionsConverter.ToDomainModel(serializationModel.ProcessingOptions) ??
                                    new AnalysisServicesProcessingOptions
                                    {
                                        MaxParallel = 0
                                    };

            // LastKnownConnectionStatus is assigned in an object initializer, which runs after the
            // constructor. Any value the constructor gives that property is therefore replaced by
            // the converted one.
            return new ProvisionedAnalysisServicesCubeServerState(queryOptions, serverDetails, processingOptions)
            {
                LastKnownConnectionStatus = actionResultConverter.ToDomainModel(serializationModel.LastKnownConnectionStatus)
            };
        }
    }
}

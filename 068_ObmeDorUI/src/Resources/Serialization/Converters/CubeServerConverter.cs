/*
 * Sends cube server state to the converter for its kind: plain, provisioned or Azure Analysis
 * Services, chosen by calling Match on the domain or serialized value. When writing, a null state
 * and the no-cube-server case both become null. When reading, null input or a null result from a
 * sub-converter becomes a NullCubeServerState, so reading never returns null.
 */
using ObmeDor.UI.ModelServers;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    public class CubeServerConverter : ICubeServerConverter
    {
        private IAnalysisServicesCubeServerConverter analysisServicesConverter;
        private IProvisionedAnalysisServicesCubeServerConverter provisionedAnalysisServicesCubeServerConverter;
        private IAzureAnalysisServicesCubeServerConverter azureAnalysisServicesCubeServerConverter;

        public CubeServerConverter(IAnalysisServicesCubeServerConverter analysisServicesConverter, 
            IProvisionedAnalysisServicesCubeServerConverter provisionedAnalysisServicesCubeServerConverter, 
            IAzureAnalysisServicesCubeServerConverter azureAnalysisServicesCubeServerConverter)
        {
            this.analysisServicesConverter = analysisServicesConverter;
            this.provisionedAnalysisServicesCubeServerConverter = provisionedAnalysisServicesCubeServerConverter;
            this.azureAnalysisServicesCubeServerConverter = azureAnalysisServicesCubeServerConverter;
        }

        public SCubeServer ToSerializationModel(ICubeServerState domainModel)
        {
            if (domainModel == null) return null;

            return domainModel.Match<SCubeServer>(analysisServices => analysisServicesConverter.ToSerializationModel(analysisServices),
                provisionedAnalysisServices => provisionedAnalysisServicesCubeServerConverter.ToSerializationModel(provisionedAnalysisServices),
                azureAnalysisServices => azureAnalysisServicesCubeServerConverter.ToSerializationModel(azureAnalysisServices),
                noCubeServer => null);
        }

        public ICubeServerState ToDomainModel(SCubeServer serializationModel)
        {
            // Match picks a branch by argument position, not by lambda parameter name. The first
            // branch goes to the plain converter, the second to the provisioned one and the third
            // to the Azure one. The serialized Match has no no-cube-server branch.
            var cubeServerState =serializationModel?.Match<ICubeServerState>(cubeServer => this.analysisServicesConverter.ToDomainModel(cubeServer),
                analysisServicesCubeServer => this.provisionedAnalysisServicesCubeServerConverter.ToDomainModel(analysisServicesCubeServer),
                azureCube => this.azureAnalysisServicesCubeServerConverter.ToDomainModel(azureCube));

            return cubeServerState ?? new NullCubeServerState();
        }
    }
}

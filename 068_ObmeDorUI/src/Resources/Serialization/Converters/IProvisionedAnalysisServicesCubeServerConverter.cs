using ObmeDor.Core.Actions;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IProvisionedAnalysisServicesCubeServerState to and from its serialization model SProvisionedAnalysisServicesCubeServer; implemented by ProvisionedAnalysisServicesCubeServerConverter.
    /// </summary>
    public interface IProvisionedAnalysisServicesCubeServerConverter : ISerializationConverter<IProvisionedAnalysisServicesCubeServerState, SProvisionedAnalysisServicesCubeServer>
    {
    }
}

using ObmeDor.Core.Actions;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IAnalysisServicesCubeServerState to and from its serialization model SAnalysisServicesCubeServer; implemented by AnalysisServicesCubeServerConverter.
    /// </summary>
    public interface IAnalysisServicesCubeServerConverter : ISerializationConverter<IAnalysisServicesCubeServerState, SAnalysisServicesCubeServer>
    {
    }
}

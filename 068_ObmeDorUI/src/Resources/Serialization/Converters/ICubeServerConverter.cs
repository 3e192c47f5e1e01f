using ObmeDor.UI.ModelServers;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts ICubeServerState to and from its serialization model SCubeServer; implemented by CubeServerConverter.
    /// </summary>
    public interface ICubeServerConverter : ISerializationConverter<ICubeServerState, SCubeServer>
    {
    }
}

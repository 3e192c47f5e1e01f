using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IModelServer to and from its serialization model SModelServer; implemented by ModelServerConverter.
    /// </summary>
    public interface IModelServerConverter : ISerializationConverter<IModelServer, SModelServer>
    {
    }
}

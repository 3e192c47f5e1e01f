using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts ServerEdition to and from its serialization model SServerEdition; implemented by ServerEditionConverter.
    /// </summary>
    public interface IServerEditionConverter : ISerializationConverter<ServerEdition, SServerEdition>
    {
    }
}

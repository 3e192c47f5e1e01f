namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts ProcessConfiguration to and from its serialization model SProcessConfiguration; implemented by <see cref="ProcessConfigurationConverter"/>.
/// </summary>
public interface IProcessConfigurationConverter : ISerializationConverter<ProcessConfiguration, SProcessConfiguration>
{
}

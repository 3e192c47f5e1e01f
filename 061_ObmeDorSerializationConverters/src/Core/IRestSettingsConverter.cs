namespace ObmeDor.Serialization.Converters.Core;

using System.Linq;
using Pelvazo.Cryptography;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts RestSettings to and from its serialization model SRestSettings; implemented by <see cref="holds"/>.
/// </summary>
public interface IRestSettingsConverter : ISerializationConverter<RestSettings, SRestSettings>
{
}

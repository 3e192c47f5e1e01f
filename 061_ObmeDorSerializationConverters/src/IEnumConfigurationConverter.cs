namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Picklists;
using ObmeDor.CubeModel;
using ObmeDor.SerializationModel;
using Pelvazo.Utilities;

/// <summary>
/// Converts PicklistConfiguration to and from its serialization model SEnumConfiguration; implemented by <see cref="EnumConfigurationConverter"/>.
/// </summary>
public interface IEnumConfigurationConverter : ISerializationConverter<PicklistConfiguration, SEnumConfiguration>
{
}

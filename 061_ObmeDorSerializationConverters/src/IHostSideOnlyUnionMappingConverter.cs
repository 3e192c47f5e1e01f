namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IHostSideOnlyUnionMapping to and from its serialization model SHostSideOnlyUnionMapping; implemented by <see cref="HostSideOnlyUnionMappingConverter"/>.
/// </summary>
public interface IHostSideOnlyUnionMappingConverter : ISerializationConverter<IHostSideOnlyUnionMapping, SHostSideOnlyUnionMapping>
{
}

namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.Core;

/// <summary>
/// Converts IBothSideUnionMapping to and from its serialization model SBothSideUnionMapping; implemented by <see cref="BothSideUnionMappingConverter"/>.
/// </summary>
public interface IBothSideUnionMappingConverter : ISerializationConverter<IBothSideUnionMapping, SBothSideUnionMapping>
{
}

namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts PrimaryKeyAggregationColumnSettings to and from its serialization model SPrimaryKeyAggregation; implemented by <see cref="PrimaryKeyAggregationConverter"/>.
/// </summary>
public interface IPrimaryKeyAggregationConverter : ISerializationConverter<PrimaryKeyAggregationColumnSettings, SPrimaryKeyAggregation>
{
}

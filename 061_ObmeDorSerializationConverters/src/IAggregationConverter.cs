namespace ObmeDor.Serialization.Converters;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts AggregationColumnSettings to and from its serialization model SAggregation; implemented by <see cref="AggregationConverter"/>.
/// </summary>
public interface IAggregationConverter : ISerializationConverter<AggregationColumnSettings, SAggregation>
{
}

namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts RowCountAggregationColumnSettings to and from its serialization model SRowCountAggregation; implemented by <see cref="RowCountAggregationConverter"/>.
/// </summary>
public interface IRowCountAggregationConverter : ISerializationConverter<RowCountAggregationColumnSettings, SRowCountAggregation>
{
}

namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Analytics;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts MeasureAggregationType to and from its serialization model SAggregationType; implemented by <see cref="AggregationTypeConverter"/>.
/// </summary>
public interface IAggregationTypeConverter : ISerializationConverter<MeasureAggregationType, SAggregationType>
{
}

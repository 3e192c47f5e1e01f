namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.IncrementalLoad;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts TimestampComparisonOperator to and from its serialization model STimestampComparisonOperator; implemented by <see cref="TimestampComparisonOperatorConverter"/>.
/// </summary>
public interface ITimestampComparisonOperatorConverter : ISerializationConverter<TimestampComparisonOperator, STimestampComparisonOperator>
{
}

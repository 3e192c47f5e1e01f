namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Analytics;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts AnalyticsDimensionType to and from its serialization model SAnalyticsDimensionType; implemented by <see cref="AnalyticsDimensionTypeConverter"/>.
/// </summary>
public interface IAnalyticsDimensionTypeConverter : ISerializationConverter<AnalyticsDimensionType, SAnalyticsDimensionType>
{
}

namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Analytics;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IMeasureAnalytics to and from its serialization model SMeasureAnalytics; implemented by <see cref="MeasureAnalyticsConverter"/>.
/// </summary>
public interface IMeasureAnalyticsConverter : ISerializationConverter<IMeasureAnalytics, SMeasureAnalytics>
{
}

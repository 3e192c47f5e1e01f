namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Analytics;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IMeasureGroupAnalytics to and from its serialization model SMeasureGroupAnalytics; implemented by <see cref="MeasureGroupAnalyticsConverter"/>.
/// </summary>
public interface IMeasureGroupAnalyticsConverter : ISerializationConverter<IMeasureGroupAnalytics, SMeasureGroupAnalytics>
{
}
